// Stand-in for the native SuVisionTrace library, which cannot be had here. It exports the twelve
// SUVT_ functions that SuVisionTraceLib imports and does the tracing with OpenCV: the image is
// thresholded, the region holding the seed point is taken, and its outline and holes are traced
// into lists of integer points. It is a plain computation, not the original engine.
#include <opencv2/imgproc.hpp>
#include <atomic>
#include <cstdint>
#include <vector>

#define SUVT_API extern "C" __attribute__((visibility("default")))

struct SuIntPoint { int x; int y; };

typedef std::vector<SuIntPoint> SuShape;
typedef std::vector<SuShape> SuShapeCollection;

enum { SUVT_OK = 0, SUVT_ERR_SEED_OUTSIDE = 1, SUVT_ERR_CANCELLED = 2, SUVT_ERR_NO_IMAGE = 3 };

struct SuTracer
{
    cv::Mat image;
    int margins[4] = {0, 0, 0, 0};                 // left, right, top, bottom
    bool marginWhite[4] = {true, true, true, true};
    std::atomic<bool> cancelled{false};
};

// Removes the steps of staircases: a vertex whose two edges are both shorter than minLength.
static void Depixelize(std::vector<cv::Point>& pts, int minLength)
{
    bool changed = minLength > 1;
    while (changed && pts.size() > 3)
    {
        changed = false;
        for (size_t i = 0; i < pts.size() && pts.size() > 3; ++i)
        {
            const cv::Point& prev = pts[(i + pts.size() - 1) % pts.size()];
            const cv::Point& next = pts[(i + 1) % pts.size()];
            if (cv::norm(pts[i] - prev) < minLength && cv::norm(next - pts[i]) < minLength)
            {
                pts.erase(pts.begin() + i);
                changed = true;
            }
        }
    }
}

SUVT_API SuTracer* SUVT_CreateTracer() { return new SuTracer(); }

SUVT_API void SUVT_DestroyTracer(SuTracer* tracer) { delete tracer; }

SUVT_API void SUVT_Cancel(SuTracer* tracer)
{
    if (tracer) tracer->cancelled = true;
}

SUVT_API void SUVT_SetImage(SuTracer* tracer, const uint8_t* buffer, int width, int height)
{
    if (!tracer || !buffer || width <= 0 || height <= 0) return;
    tracer->image = cv::Mat(height, width, CV_8UC1, const_cast<uint8_t*>(buffer)).clone();
}

SUVT_API void SUVT_SetMargins(SuTracer* tracer, int left, int right, int top, int bottom)
{
    if (!tracer) return;
    int values[4] = {left, right, top, bottom};
    for (int i = 0; i < 4; ++i) tracer->margins[i] = values[i] < 0 ? 0 : values[i];
}

SUVT_API void SUVT_SetMarginCols(SuTracer* tracer, bool leftWhite, bool rightWhite, bool topWhite, bool bottomWhite)
{
    if (!tracer) return;
    bool values[4] = {leftWhite, rightWhite, topWhite, bottomWhite};
    for (int i = 0; i < 4; ++i) tracer->marginWhite[i] = values[i];
}

SUVT_API SuShapeCollection* SUVT_Trace(SuTracer* tracer, int seedX, int seedY, int threshold,
                                       bool fudgePixels, int depixelizationLengthPix, int* iError)
{
    if (!tracer || tracer->image.empty()) { *iError = SUVT_ERR_NO_IMAGE; return nullptr; }
    tracer->cancelled = false;
    const int w = tracer->image.cols, h = tracer->image.rows;
    if (seedX < 0 || seedY < 0 || seedX >= w || seedY >= h) { *iError = SUVT_ERR_SEED_OUTSIDE; return nullptr; }

    cv::Mat image = tracer->image.clone();
    const int* m = tracer->margins;
    cv::Rect bands[4] = {cv::Rect(0, 0, std::min(m[0], w), h), cv::Rect(w - std::min(m[1], w), 0, std::min(m[1], w), h),
                         cv::Rect(0, 0, w, std::min(m[2], h)), cv::Rect(0, h - std::min(m[3], h), w, std::min(m[3], h))};
    for (int i = 0; i < 4; ++i)
        image(bands[i]).setTo(tracer->marginWhite[i] ? 255 : 0);

    cv::Mat binary;
    cv::threshold(image, binary, threshold - 1, 255, cv::THRESH_BINARY);
    if (fudgePixels) cv::medianBlur(binary, binary, 3);
    if (tracer->cancelled) { *iError = SUVT_ERR_CANCELLED; return nullptr; }

    // The region: every pixel 4-connected to the seed with the seed's value.
    cv::Mat region = cv::Mat::zeros(h + 2, w + 2, CV_8UC1);
    cv::floodFill(binary, region, cv::Point(seedX, seedY), 0, nullptr, 0, 0, 4 | cv::FLOODFILL_MASK_ONLY | (255 << 8));
    region = region(cv::Rect(1, 1, w, h));

    std::vector<std::vector<cv::Point>> contours;
    cv::findContours(region, contours, cv::RETR_CCOMP, cv::CHAIN_APPROX_SIMPLE);
    auto* shapes = new SuShapeCollection();
    for (auto& contour : contours)
    {
        if (tracer->cancelled) { delete shapes; *iError = SUVT_ERR_CANCELLED; return nullptr; }
        Depixelize(contour, depixelizationLengthPix);
        SuShape shape;
        for (const cv::Point& p : contour) shape.push_back({p.x, p.y});
        shapes->push_back(shape);
    }
    *iError = SUVT_OK;
    return shapes;
}

SUVT_API void SUVT_DestroyVectorShapeCollection(SuShapeCollection* collection) { delete collection; }

SUVT_API int SUVT_GetVectorShapeCount(SuShapeCollection* collection)
{
    return collection ? (int)collection->size() : 0;
}

SUVT_API SuShape* SUVT_GetVectorShape(SuShapeCollection* collection, int index)
{
    if (!collection || index < 0 || index >= (int)collection->size()) return nullptr;
    return &(*collection)[index];
}

SUVT_API int SUVT_GetPointCount(SuShape* shape) { return shape ? (int)shape->size() : 0; }

SUVT_API SuIntPoint SUVT_GetPoint(SuShape* shape, int index)
{
    if (!shape || index < 0 || index >= (int)shape->size()) return SuIntPoint{0, 0};
    return (*shape)[index];
}
