// Stand-in for the native SuImgProc2 library (see README.md, "stubs"): the motion detector and the
// binary square blob detector, computed from the matrices they watch with OpenCV.
#include "SuImgProc2.h"

// Watches a pattern matrix (the frames) inside a mask: a pixel has moved when it changed by more
// than the threshold since the last compared frame. skipCount frames are skipped between two
// comparisons.
struct SuMotionDet
{
    SuMat* pattern;
    SuMat* mask;
    int skipCount;
    int calls = 0;
    cv::Mat reference;
};

SUIMGPROC_API SuMotionDet* SUIMGPROC_CreateMotionDet(SuMat* pattern, SuMat* mask, int skipCount)
{
    if (!pattern) return nullptr;
    return new SuMotionDet{pattern, mask, skipCount < 0 ? 0 : skipCount};
}

SUIMGPROC_API void SUIMGPROC_DestroyMotionDet(SuMotionDet* det) { delete det; }

SUIMGPROC_API bool SUIMGPROC_DetectMotion(SuMotionDet* det, int thresh, int criterium, SUIMGPROC_DPOINT* position)
{
    if (!det) return false;
    if (det->calls++ % (det->skipCount + 1) != 0) return false;
    cv::Mat current = det->pattern->data.clone();
    if (det->reference.empty() || det->reference.size() != current.size())
    {
        det->reference = current;
        return false;
    }
    cv::Mat changed = cv::abs(current - det->reference) > thresh;
    if (det->mask && det->mask->data.size() == current.size()) changed &= det->mask->data != 0;
    det->reference = current;
    std::vector<cv::Point> pixels;
    cv::findNonZero(changed, pixels);
    std::vector<cv::Point2d> points(pixels.begin(), pixels.end());
    return SuPickPoint(points, criterium, position);
}

// Finds square blobs in the image thresholded at 'thresh': connected regions whose bounding box is
// nearly square and nearly filled. Regions touching the image border are background.
struct SuBlobDet
{
    SuMat* image;
    int thresh;
};

SUIMGPROC_API SuBlobDet* SUIMGPROC_CreateBinarySquareBlobDet(SuMat* image, int thresh)
{
    return image ? new SuBlobDet{image, thresh} : nullptr;
}

SUIMGPROC_API void SUIMGPROC_DestroyBinarySquareBlobDet(SuBlobDet* det) { delete det; }

SUIMGPROC_API bool SUIMGPROC_DetectBinarySquareBlob(SuBlobDet* det, int criterium, bool isWhiteBlob, SUIMGPROC_DPOINT* position)
{
    if (!det) return false;
    cv::Mat binary = isWhiteBlob ? det->image->data >= det->thresh : det->image->data < det->thresh;
    cv::Mat labels, stats, centroids;
    int count = cv::connectedComponentsWithStats(binary, labels, stats, centroids, 8, CV_32S);
    std::vector<cv::Point2d> squares;
    for (int i = 1; i < count; ++i)
    {
        int left = stats.at<int>(i, cv::CC_STAT_LEFT), top = stats.at<int>(i, cv::CC_STAT_TOP);
        double w = stats.at<int>(i, cv::CC_STAT_WIDTH), h = stats.at<int>(i, cv::CC_STAT_HEIGHT);
        if (left == 0 || top == 0 || left + w == binary.cols || top + h == binary.rows) continue;
        double fill = stats.at<int>(i, cv::CC_STAT_AREA) / (w * h);
        if (w >= 2 && h >= 2 && std::min(w, h) / std::max(w, h) >= 0.8 && fill >= 0.8)
            squares.emplace_back(centroids.at<double>(i, 0), centroids.at<double>(i, 1));
    }
    return SuPickPoint(squares, criterium, position);
}
