// Stand-in for the native SuImgProc2 library (see README.md, "stubs"): shared types of its parts.
// The matrices hold their pixels in OpenCV matrices; the filters hand on to OpenCV's imgproc.
#pragma once
#include <opencv2/imgproc.hpp>
#include <cstdint>

#define SUIMGPROC_API extern "C" __attribute__((visibility("default")))

// A matrix of int pixel values (SuMatrix).
struct SuMat
{
    cv::Mat data; // CV_32S
};

// A matrix of 8-bit pixel values (SuByteMatrix).
struct SuByteMat
{
    cv::Mat data; // CV_8U
};

// The C# structs, with their layouts.
struct SUIMGPROC_DPOINT { double dX; double dY; };
struct SUIMGPROC_DLINE { SUIMGPROC_DPOINT pnt1; SUIMGPROC_DPOINT pnt2; };
struct SUIMGPROC_CANNYFILTERSETTINGS { double dGaussBlurSigma; int32_t iEdgeDetRadius; int32_t iMedianRadius; int32_t iThresholdHigh; int32_t iTruncate; };
struct SUIMGPROC_COLORFILTERSETTINGS { int32_t bIsEnabled; double dSatMin; double dSatMax; int32_t iHueMin; int32_t iHueMax; };

enum SUIMGPROC_FILTERDIR { FILTERDIR_X = 0, FILTERDIR_Y = 1, FILTERDIR_BOTH = 2 };
enum SUIMGPROC_MATTHRESH { THRESH_TOZERO = 0, THRESH_TOZERO_INV = 1, THRESH_BIN = 2, THRESH_BIN_INV = 3, THRESH_TRUNC = 4, THRESH_TRUNC_INV = 5 };
enum SUIMGPROC_PIXELPOSITIONCRITERIUM { POS_ANY = 0, POS_TOPMOST, POS_BOTTOMMOST, POS_LEFTMOST, POS_RIGHTMOST };

// Applies one of the six SUIMGPROC_MATTHRESH modes to a float image in place.
void SuThreshold(cv::Mat& image, double thresh, double maxValue, int method);

// Picks the point that the criterium asks for; false when there are none.
bool SuPickPoint(const std::vector<cv::Point2d>& points, int criterium, SUIMGPROC_DPOINT* result);
