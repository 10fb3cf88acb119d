// Stand-in for the native SuImgProc2 library (see README.md, "stubs"): the int matrix (SuMatrix),
// its filters and its BMP output, computed from the matrix data with OpenCV.
#include "SuImgProc2.h"
#include <algorithm>
#include <cmath>
#include <cstdio>
#include <string>
#include <vector>

static cv::Mat AsFloat(const SuMat* m)
{
    cv::Mat f;
    m->data.convertTo(f, CV_32F);
    return f;
}

static void StoreRounded(SuMat* m, const cv::Mat& f)
{
    f.convertTo(m->data, CV_32S); // convertTo rounds to nearest
}

static void Range(const SuMat* m, double& lower, double& upper)
{
    lower = upper = 0;
    if (!m->data.empty()) cv::minMaxLoc(m->data, &lower, &upper);
}

// The data scaled onto 0..255 (values already in that range stay as they are).
static cv::Mat To8bit(const SuMat* m)
{
    double lower, upper;
    Range(m, lower, upper);
    cv::Mat out;
    if (lower >= 0 && upper <= 255) m->data.convertTo(out, CV_8U);
    else if (upper > lower) m->data.convertTo(out, CV_8U, 255.0 / (upper - lower), -lower * 255.0 / (upper - lower));
    else out = cv::Mat::zeros(m->data.size(), CV_8U);
    return out;
}

void SuThreshold(cv::Mat& image, double thresh, double maxValue, int method)
{
    switch (method)
    {
        case THRESH_TOZERO: cv::threshold(image, image, thresh, maxValue, cv::THRESH_TOZERO); break;
        case THRESH_TOZERO_INV: cv::threshold(image, image, thresh, maxValue, cv::THRESH_TOZERO_INV); break;
        case THRESH_BIN: cv::threshold(image, image, thresh, maxValue, cv::THRESH_BINARY); break;
        case THRESH_BIN_INV: cv::threshold(image, image, thresh, maxValue, cv::THRESH_BINARY_INV); break;
        case THRESH_TRUNC: cv::threshold(image, image, thresh, maxValue, cv::THRESH_TRUNC); break;
        case THRESH_TRUNC_INV: cv::max(image, thresh, image); break; // values below the threshold are raised to it
    }
}

bool SuPickPoint(const std::vector<cv::Point2d>& points, int criterium, SUIMGPROC_DPOINT* result)
{
    if (points.empty()) return false;
    cv::Point2d best = points[0];
    for (const cv::Point2d& p : points)
    {
        if ((criterium == POS_TOPMOST && p.y < best.y) || (criterium == POS_BOTTOMMOST && p.y > best.y) ||
            (criterium == POS_LEFTMOST && p.x < best.x) || (criterium == POS_RIGHTMOST && p.x > best.x))
            best = p;
    }
    result->dX = best.x;
    result->dY = best.y;
    return true;
}

SUIMGPROC_API SuMat* SUIMGPROC_CreateMat(int width, int height, int32_t /*bMsStrictOwnership*/)
{
    if (width < 0 || height < 0) return nullptr;
    return new SuMat{cv::Mat::zeros(height, width, CV_32S)};
}

SUIMGPROC_API SuMat* SUIMGPROC_CreateMatCopy(SuMat* from)
{
    return from ? new SuMat{from->data.clone()} : nullptr;
}

SUIMGPROC_API void SUIMGPROC_DestroyMat(SuMat* m) { delete m; }

SUIMGPROC_API void SUIMGPROC_Clear(SuMat* m)
{
    if (m) m->data.setTo(0);
}

SUIMGPROC_API bool SUIMGPROC_CopyDataFrom(SuMat* to, SuMat* from)
{
    if (!to || !from || to->data.size() != from->data.size()) return false;
    from->data.copyTo(to->data);
    return true;
}

// Copies the part of 'from' that starts at (x0, y0) and has the size of 'to'. Without
// intersectionOnly the whole part must lie inside 'from'; with it, only the overlap is copied.
SUIMGPROC_API bool SUIMGPROC_CopyDataFrom_Partial(SuMat* to, SuMat* from, int x0, int y0, int32_t intersectionOnly)
{
    if (!to || !from) return false;
    cv::Rect part(x0, y0, to->data.cols, to->data.rows);
    cv::Rect inside = part & cv::Rect(0, 0, from->data.cols, from->data.rows);
    if (inside != part && (!intersectionOnly || inside.empty())) return false;
    from->data(inside).copyTo(to->data(inside - cv::Point(x0, y0)));
    return true;
}

SUIMGPROC_API bool SUIMGPROC_CopyDataFrom8bitPixelBuffer(SuMat* to, const uint8_t* buffer)
{
    if (!to || !buffer) return false;
    cv::Mat(to->data.size(), CV_8U, const_cast<uint8_t*>(buffer)).convertTo(to->data, CV_32S);
    return true;
}

SUIMGPROC_API bool SUIMGPROC_CopyDataFrom8bitPixelBuffer_Partial(SuMat* to, const uint8_t* buffer, int x0, int y0, int bufferWidth, int bufferHeight)
{
    if (!to || !buffer) return false;
    cv::Rect part(x0, y0, to->data.cols, to->data.rows);
    if ((part & cv::Rect(0, 0, bufferWidth, bufferHeight)) != part) return false;
    cv::Mat(bufferHeight, bufferWidth, CV_8U, const_cast<uint8_t*>(buffer))(part).convertTo(to->data, CV_32S);
    return true;
}

SUIMGPROC_API int SUIMGPROC_Get(SuMat* m, int index)
{
    if (!m || index < 0 || index >= (int)m->data.total()) return 0;
    return m->data.ptr<int>()[index];
}

SUIMGPROC_API int SUIMGPROC_Get2(SuMat* m, int x, int y)
{
    if (!m || x < 0 || y < 0 || x >= m->data.cols || y >= m->data.rows) return 0;
    return m->data.at<int>(y, x);
}

SUIMGPROC_API void SUIMGPROC_Set2(SuMat* m, int value, int x, int y)
{
    if (m && x >= 0 && y >= 0 && x < m->data.cols && y < m->data.rows) m->data.at<int>(y, x) = value;
}

SUIMGPROC_API void SUIMGPROC_Inc2(SuMat* m, int value, int x, int y)
{
    if (m && x >= 0 && y >= 0 && x < m->data.cols && y < m->data.rows) m->data.at<int>(y, x) += value;
}

SUIMGPROC_API int SUIMGPROC_GetDataCnt(SuMat* m) { return m ? (int)m->data.total() : 0; }
SUIMGPROC_API int SUIMGPROC_GetWidth(SuMat* m) { return m ? m->data.cols : 0; }
SUIMGPROC_API int SUIMGPROC_GetHeight(SuMat* m) { return m ? m->data.rows : 0; }

SUIMGPROC_API int SUIMGPROC_GetLower(SuMat* m)
{
    double lower, upper;
    if (m) Range(m, lower, upper); else lower = 0;
    return (int)lower;
}

SUIMGPROC_API int SUIMGPROC_GetUpper(SuMat* m)
{
    double lower, upper;
    if (m) Range(m, lower, upper); else upper = 0;
    return (int)upper;
}

SUIMGPROC_API int SUIMGPROC_GetMaxValue(SuMat* m, int* x, int* y)
{
    if (!m || m->data.empty()) return 0;
    double maxValue;
    cv::Point at;
    cv::minMaxLoc(m->data, nullptr, &maxValue, nullptr, &at);
    *x = at.x;
    *y = at.y;
    return (int)maxValue;
}

SUIMGPROC_API void SUIMGPROC_FilterAvg(SuMat* m, int radius)
{
    if (!m || radius <= 0) return;
    cv::Mat f = AsFloat(m);
    cv::blur(f, f, cv::Size(2 * radius + 1, 2 * radius + 1), cv::Point(-1, -1), cv::BORDER_REPLICATE);
    StoreRounded(m, f);
}

SUIMGPROC_API void SUIMGPROC_FilterMedian(SuMat* m, int radius)
{
    if (!m || radius <= 0) return;
    // OpenCV's median takes float images only up to a 5x5 window, so the whole window is sorted here.
    cv::Mat src;
    cv::copyMakeBorder(m->data, src, radius, radius, radius, radius, cv::BORDER_REPLICATE);
    std::vector<int> window;
    for (int y = 0; y < m->data.rows; y++)
        for (int x = 0; x < m->data.cols; x++)
        {
            window.clear();
            for (int dy = 0; dy <= 2 * radius; dy++)
                for (int dx = 0; dx <= 2 * radius; dx++)
                    window.push_back(src.at<int>(y + dy, x + dx));
            std::nth_element(window.begin(), window.begin() + window.size() / 2, window.end());
            m->data.at<int>(y, x) = window[window.size() / 2];
        }
}

SUIMGPROC_API void SUIMGPROC_FilterGaussBlur(SuMat* m, double sigma)
{
    if (!m || sigma <= 0) return;
    cv::Mat f = AsFloat(m);
    cv::GaussianBlur(f, f, cv::Size(0, 0), sigma, sigma, cv::BORDER_REPLICATE);
    StoreRounded(m, f);
}

// With normalisation the threshold applies to the data scaled onto 0..255, and the result stays on
// that scale; without it, the threshold applies to the values as they are, with the largest value
// as the maximum.
SUIMGPROC_API void SUIMGPROC_FilterThreshold(SuMat* m, int thresh, int method)
{
    if (!m) return;
    cv::Mat f;
    To8bit(m).convertTo(f, CV_32F);
    SuThreshold(f, thresh, 255, method);
    StoreRounded(m, f);
}

SUIMGPROC_API void SUIMGPROC_FilterThresholdWithoutNormalization(SuMat* m, int thresh, int method)
{
    if (!m) return;
    double lower, upper;
    Range(m, lower, upper);
    cv::Mat f = AsFloat(m);
    SuThreshold(f, thresh, upper, method);
    StoreRounded(m, f);
}

// A pixel is set (255) where it exceeds the mean of its neighbourhood by more than the constant.
SUIMGPROC_API void SUIMGPROC_FilterThresholdAdaptive(SuMat* m, int radius, int constant)
{
    if (!m || radius <= 0) return;
    cv::Mat img = To8bit(m);
    cv::adaptiveThreshold(img, img, 255, cv::ADAPTIVE_THRESH_MEAN_C, cv::THRESH_BINARY, 2 * radius + 1, -(double)constant);
    img.convertTo(m->data, CV_32S);
}

// Removes lines of the given thickness: a closing takes away dark lines, an opening light ones,
// with a structuring element across the line that is longer than the line is thick. Its size is
// odd, so that it is centred and the lines that stay are not shifted.
SUIMGPROC_API void SUIMGPROC_FilterThickLine(SuMat* m, int thickness, int32_t darkLine, int32_t horizontal)
{
    if (!m || thickness <= 0) return;
    int size = (thickness + 2) | 1;
    cv::Size across = horizontal ? cv::Size(1, size) : cv::Size(size, 1);
    cv::Mat f = AsFloat(m);
    cv::morphologyEx(f, f, darkLine ? cv::MORPH_CLOSE : cv::MORPH_OPEN, cv::getStructuringElement(cv::MORPH_RECT, across),
                     cv::Point(-1, -1), 1, cv::BORDER_REPLICATE);
    StoreRounded(m, f);
}

// Every odd row (the second field) is replaced by the mean of the rows above and below it.
SUIMGPROC_API void SUIMGPROC_Deinterlace(SuMat* m)
{
    if (!m) return;
    for (int y = 1; y < m->data.rows; y += 2)
    {
        if (y + 1 < m->data.rows)
        {
            cv::Mat mean;
            cv::addWeighted(m->data.row(y - 1), 0.5, m->data.row(y + 1), 0.5, 0, mean, CV_32F);
            mean.convertTo(m->data.row(y), CV_32S);
        }
        else
        {
            m->data.row(y - 1).copyTo(m->data.row(y));
        }
    }
}

static void Sobel(const SuMat* m, int radius, cv::Mat& gx, cv::Mat& gy)
{
    int ksize = std::min(std::max(2 * radius + 1, 3), 7);
    cv::Mat f = AsFloat(m);
    cv::Sobel(f, gx, CV_32F, 1, 0, ksize, 1, 0, cv::BORDER_REPLICATE);
    cv::Sobel(f, gy, CV_32F, 0, 1, ksize, 1, 0, cv::BORDER_REPLICATE);
}

static void StoreOptional(SuMat* out, const cv::Mat& f)
{
    if (out && out->data.size() == f.size()) StoreRounded(out, f);
}

// The direction (degrees, 0..359) and the X and Y gradients go to the outputs that are given.
static void StoreGradients(const cv::Mat& gx, const cv::Mat& gy, SuMat* outDir, SuMat* outGx, SuMat* outGy)
{
    cv::Mat angle;
    cv::phase(gx, gy, angle, true);
    if (outDir && outDir->data.size() == angle.size())
    {
        angle.convertTo(outDir->data, CV_32S);
        outDir->data.setTo(0, outDir->data >= 360);
    }
    StoreOptional(outGx, gx);
    StoreOptional(outGy, gy);
}

// The matrix becomes the gradient magnitude in the asked direction; the gradients go to the outputs
// that are given.
SUIMGPROC_API void SUIMGPROC_FilterGradient(SuMat* m, int radius, int direction, SuMat* outDir, SuMat* outGx, SuMat* outGy)
{
    if (!m) return;
    cv::Mat gx, gy, magnitude;
    Sobel(m, radius, gx, gy);
    if (direction == FILTERDIR_X) magnitude = cv::abs(gx);
    else if (direction == FILTERDIR_Y) magnitude = cv::abs(gy);
    else cv::magnitude(gx, gy, magnitude);
    StoreRounded(m, magnitude);
    StoreGradients(gx, gy, outDir, outGx, outGy);
}

// Keeps a pixel only where it is a local maximum along X, along Y, or along either for Both.
SUIMGPROC_API void SUIMGPROC_FilterNonMaxSuppr(SuMat* m, int direction)
{
    if (!m) return;
    cv::Mat src = m->data.clone();
    for (int y = 0; y < src.rows; ++y)
        for (int x = 0; x < src.cols; ++x)
        {
            int v = src.at<int>(y, x);
            auto at = [&](int xx, int yy) { return (xx < 0 || yy < 0 || xx >= src.cols || yy >= src.rows) ? 0 : src.at<int>(yy, xx); };
            bool maxX = v > at(x - 1, y) && v >= at(x + 1, y);
            bool maxY = v > at(x, y - 1) && v >= at(x, y + 1);
            bool keep = direction == FILTERDIR_X ? maxX : direction == FILTERDIR_Y ? maxY : (maxX || maxY);
            if (!keep) m->data.at<int>(y, x) = 0;
        }
}

// Keeps a pixel only where it is a local maximum across the edge, along the gradient direction
// (degrees) that the direction matrix gives, rounded to a multiple of 45 degrees.
SUIMGPROC_API void SUIMGPROC_FilterNonMaxSupprGradient(SuMat* m, SuMat* dir)
{
    if (!m || !dir || dir->data.size() != m->data.size()) return;
    static const int dx[4] = {1, 1, 0, -1}, dy[4] = {0, 1, 1, 1};
    cv::Mat src = m->data.clone();
    for (int y = 0; y < src.rows; ++y)
        for (int x = 0; x < src.cols; ++x)
        {
            int sector = ((int)std::lround(dir->data.at<int>(y, x) / 45.0)) % 4;
            if (sector < 0) sector += 4;
            auto at = [&](int xx, int yy) { return (xx < 0 || yy < 0 || xx >= src.cols || yy >= src.rows) ? 0 : src.at<int>(yy, xx); };
            int v = src.at<int>(y, x);
            if (!(v > at(x - dx[sector], y - dy[sector]) && v >= at(x + dx[sector], y + dy[sector]))) m->data.at<int>(y, x) = 0;
        }
}

// 1 for every pixel of at least iThreshHigh, and for every pixel of at least iThreshLow that is
// connected (8-neighbourhood) to one; 0 elsewhere.
SUIMGPROC_API void SUIMGPROC_FilterHysteresisThresh(SuMat* m, int low, int high)
{
    if (!m) return;
    cv::Mat weak = m->data >= low, labels;
    int count = cv::connectedComponents(weak, labels, 8, CV_32S);
    std::vector<uint8_t> strong(count, 0);
    for (int y = 0; y < labels.rows; ++y)
        for (int x = 0; x < labels.cols; ++x)
            if (m->data.at<int>(y, x) >= high) strong[labels.at<int>(y, x)] = 1;
    for (int y = 0; y < labels.rows; ++y)
        for (int x = 0; x < labels.cols; ++x)
        {
            int label = labels.at<int>(y, x);
            m->data.at<int>(y, x) = (label != 0 && strong[label]) ? 1 : 0;
        }
}

// Median, truncation and blur as the settings ask, then the Sobel gradients (to the outputs) and
// OpenCV's Canny on them with iThresholdHigh and half of it: 1 on edges, 0 elsewhere.
SUIMGPROC_API void SUIMGPROC_FilterCanny(SuMat* m, SUIMGPROC_CANNYFILTERSETTINGS* settings, SuMat* outDir, SuMat* outGx, SuMat* outGy)
{
    if (!m || !settings) return;
    SUIMGPROC_FilterMedian(m, settings->iMedianRadius);
    if (settings->iTruncate > 0) cv::min(m->data, settings->iTruncate, m->data);
    SUIMGPROC_FilterGaussBlur(m, settings->dGaussBlurSigma);
    cv::Mat gx, gy, edges;
    Sobel(m, settings->iEdgeDetRadius, gx, gy);
    cv::Mat dx, dy;
    gx.convertTo(dx, CV_16S);
    gy.convertTo(dy, CV_16S);
    cv::Canny(dx, dy, edges, settings->iThresholdHigh / 2.0, settings->iThresholdHigh, true);
    edges.convertTo(m->data, CV_32S, 1.0 / 255);
    StoreGradients(gx, gy, outDir, outGx, outGy);
}

static std::string Utf16ToUtf8(const char16_t* text)
{
    std::string out;
    for (; *text; ++text)
    {
        uint32_t c = *text;
        if (c >= 0xD800 && c < 0xDC00 && text[1] >= 0xDC00 && text[1] < 0xE000) c = 0x10000 + ((c - 0xD800) << 10) + (*++text - 0xDC00);
        if (c < 0x80) out += (char)c;
        else if (c < 0x800) { out += (char)(0xC0 | (c >> 6)); out += (char)(0x80 | (c & 0x3F)); }
        else if (c < 0x10000) { out += (char)(0xE0 | (c >> 12)); out += (char)(0x80 | ((c >> 6) & 0x3F)); out += (char)(0x80 | (c & 0x3F)); }
        else { out += (char)(0xF0 | (c >> 18)); out += (char)(0x80 | ((c >> 12) & 0x3F)); out += (char)(0x80 | ((c >> 6) & 0x3F)); out += (char)(0x80 | (c & 0x3F)); }
    }
    return out;
}

static void Put(std::vector<uint8_t>& out, uint32_t value, int bytes)
{
    for (int i = 0; i < bytes; ++i) out.push_back((uint8_t)(value >> (8 * i)));
}

// Writes the matrix, scaled onto 0..255, as an 8-bit greyscale BMP; with a direction matrix, as a
// 24-bit BMP whose hue is the direction and whose brightness is the value.
SUIMGPROC_API bool SUIMGPROC_WriteToBmpFile(SuMat* m, const char16_t* path, SuMat* dir)
{
    if (!m || !path || m->data.empty()) return false;
    cv::Mat grey = To8bit(m), pixels;
    int channels = 1;
    if (dir && dir->data.size() == m->data.size())
    {
        cv::Mat hue, hsv;
        dir->data.convertTo(hue, CV_8U, 0.5); // OpenCV's 8-bit hue runs 0..179
        cv::merge(std::vector<cv::Mat>{hue, cv::Mat(grey.size(), CV_8U, cv::Scalar(255)), grey}, hsv);
        cv::cvtColor(hsv, pixels, cv::COLOR_HSV2BGR);
        channels = 3;
    }
    else
    {
        pixels = grey;
    }
    const int w = pixels.cols, h = pixels.rows, stride = (w * channels + 3) & ~3;
    const int palette = channels == 1 ? 256 * 4 : 0, offset = 14 + 40 + palette;
    std::vector<uint8_t> out;
    out.push_back('B');
    out.push_back('M');
    Put(out, offset + stride * h, 4);
    Put(out, 0, 4);
    Put(out, offset, 4);
    Put(out, 40, 4);
    Put(out, w, 4);
    Put(out, h, 4); // bottom-up rows
    Put(out, 1, 2);
    Put(out, channels * 8, 2);
    Put(out, 0, 4);
    Put(out, stride * h, 4);
    Put(out, 2835, 4);
    Put(out, 2835, 4);
    Put(out, channels == 1 ? 256 : 0, 4);
    Put(out, 0, 4);
    for (int i = 0; i < palette / 4; ++i) Put(out, (uint32_t)(i | (i << 8) | (i << 16)), 4);
    for (int y = h - 1; y >= 0; --y)
    {
        out.insert(out.end(), pixels.ptr<uint8_t>(y), pixels.ptr<uint8_t>(y) + w * channels);
        out.resize(out.size() + stride - w * channels, 0);
    }
    FILE* file = std::fopen(Utf16ToUtf8(path).c_str(), "wb");
    if (!file) return false;
    bool written = std::fwrite(out.data(), 1, out.size(), file) == out.size();
    return std::fclose(file) == 0 && written;
}
