// Stand-in for the native SuImgProc2 library (see README.md, "stubs"): the 8-bit matrix
// (SuByteMatrix) and its filters, computed with OpenCV. Pixel buffers have 4-byte aligned rows.
#include "SuImgProc2.h"

static int Stride(const SuByteMat* m) { return (m->data.cols + 3) & ~3; }

SUIMGPROC_API SuByteMat* SUIMGPROC_CreateByteMat(int width, int height, int32_t zeroInit)
{
    if (width < 0 || height < 0) return nullptr;
    SuByteMat* m = new SuByteMat{cv::Mat(height, width, CV_8U)};
    if (zeroInit) m->data.setTo(0);
    return m;
}

SUIMGPROC_API SuByteMat* SUIMGPROC_CreateByteMatCopy(SuByteMat* from)
{
    return from ? new SuByteMat{from->data.clone()} : nullptr;
}

SUIMGPROC_API void SUIMGPROC_DestroyByteMat(SuByteMat* m) { delete m; }

SUIMGPROC_API bool SUIMGPROC_CopyDataFromByteMat(SuByteMat* to, SuByteMat* from)
{
    if (!to || !from || to->data.size() != from->data.size()) return false;
    from->data.copyTo(to->data);
    return true;
}

SUIMGPROC_API bool SUIMGPROC_CopyDataFrom8bitPixelBufferToByteMat(SuByteMat* m, const uint8_t* buffer)
{
    if (!m || !buffer) return false;
    cv::Mat(m->data.size(), CV_8U, const_cast<uint8_t*>(buffer), Stride(m)).copyTo(m->data);
    return true;
}

SUIMGPROC_API bool SUIMGPROC_CopyDataFromByteMatTo8bitPixelBuffer(SuByteMat* m, uint8_t* buffer)
{
    if (!m || !buffer) return false;
    cv::Mat view(m->data.size(), CV_8U, buffer, Stride(m));
    m->data.copyTo(view);
    return true;
}

SUIMGPROC_API int SUIMGPROC_GetByteMatDataCnt(SuByteMat* m) { return m ? (int)m->data.total() : 0; }
SUIMGPROC_API int SUIMGPROC_GetByteMatWidth(SuByteMat* m) { return m ? m->data.cols : 0; }
SUIMGPROC_API int SUIMGPROC_GetByteMatHeight(SuByteMat* m) { return m ? m->data.rows : 0; }

SUIMGPROC_API uint8_t SUIMGPROC_GetByteMatValue(SuByteMat* m, int index)
{
    if (!m || index < 0 || index >= (int)m->data.total()) return 0;
    return m->data.data[index];
}

SUIMGPROC_API uint8_t SUIMGPROC_GetByteMatValue2(SuByteMat* m, int x, int y)
{
    if (!m || x < 0 || y < 0 || x >= m->data.cols || y >= m->data.rows) return 0;
    return m->data.at<uint8_t>(y, x);
}

SUIMGPROC_API void SUIMGPROC_FilterByteMatAvg(SuByteMat* m, int radius)
{
    if (m && radius > 0) cv::blur(m->data, m->data, cv::Size(2 * radius + 1, 2 * radius + 1), cv::Point(-1, -1), cv::BORDER_REPLICATE);
}

SUIMGPROC_API void SUIMGPROC_FilterByteMatGaussBlur(SuByteMat* m, double sigma)
{
    if (m && sigma > 0) cv::GaussianBlur(m->data, m->data, cv::Size(0, 0), sigma, sigma, cv::BORDER_REPLICATE);
}

SUIMGPROC_API void SUIMGPROC_FilterByteMatThreshold(SuByteMat* m, uint8_t thresh, int method)
{
    if (!m) return;
    cv::Mat f;
    m->data.convertTo(f, CV_32F);
    SuThreshold(f, thresh, 255, method);
    f.convertTo(m->data, CV_8U);
}

// A pixel is set (255) where it exceeds the mean of its neighbourhood by more than the constant.
SUIMGPROC_API void SUIMGPROC_FilterByteMatThresholdAdaptive(SuByteMat* m, int radius, uint8_t constant)
{
    if (m && radius > 0) cv::adaptiveThreshold(m->data, m->data, 255, cv::ADAPTIVE_THRESH_MEAN_C, cv::THRESH_BINARY, 2 * radius + 1, -(double)constant);
}
