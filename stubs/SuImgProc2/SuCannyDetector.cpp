// Stand-in for the mark, edge and corner detections of the native SuImgProc2 library (see
// README.md, "stubs"). Each detection is a plain, honest computation on the byte matrix's image,
// handing on to OpenCV for thresholds, edges (Canny), contours, fitted circles and lines (Hough);
// it is not a copy of anyone's algorithm. A detection returns false when nothing in the image
// meets the expected size within its tolerance. The processing matrix receives the edges or the
// thresholded image that a detection worked on, the analysis matrix the binary mask, and the debug
// matrix a copy of the image with the found position marked.
#include "SuImgProc2.h"
#include <algorithm>
#include <cmath>
#include <vector>

struct SUIMGPROC_FEATUREMARK { SUIMGPROC_DPOINT pntMarkCenter; double markWidth; };
struct SUIMGPROC_FEATURECROSSMARK { SUIMGPROC_DPOINT pntMarkCenter; int32_t iMarkWidth; SUIMGPROC_DLINE lineHor; SUIMGPROC_DLINE lineVer; };
struct SUIMGPROC_FEATUREDLINE { SUIMGPROC_DLINE lineTop; SUIMGPROC_DLINE lineBottom; int32_t bIsTopLineValid; };

enum { CONTRAST_DARK = 0, CONTRAST_LIGHT = 1, CONTRAST_DONTCARE = 2 };
enum { CIRCLE_LEASTSQUARES = 2 };
enum { CORNER_TOPLEFT = 0, CORNER_TOPRIGHT = 1, CORNER_BOTTOMLEFT = 2, CORNER_BOTTOMRIGHT = 3 };
enum { ORIENT_BOTTOM = 0, ORIENT_RIGHT = 1, ORIENT_TOP = 2, ORIENT_LEFT = 3 };
enum { LINE_FIRST = 0, LINE_LONGEST = 1, LINE_CLOSEST = 2 };

struct SuCannyDet
{
    SuByteMat* image;
    SuByteMat* debug;
    SuMat* proc;
    SuMat* analyze;
    int circleMethod;
};

static void ToMat(SuMat* target, const cv::Mat& binaryOrEdges)
{
    if (target && target->data.size() == binaryOrEdges.size()) binaryOrEdges.convertTo(target->data, CV_32S, 1.0 / 255);
}

static void MarkDebug(SuCannyDet* det, cv::Point2d at)
{
    if (!det->debug || det->debug->data.size() != det->image->data.size()) return;
    det->image->data.copyTo(det->debug->data);
    cv::drawMarker(det->debug->data, cv::Point((int)std::lround(at.x), (int)std::lround(at.y)), cv::Scalar(255), cv::MARKER_CROSS, 7);
}

static bool WithinTolerance(double value, double expected, int tolerancePerc)
{
    return std::abs(value - expected) <= std::abs(expected) * tolerancePerc / 100.0;
}

// A closed shape found in the image at the threshold: dark shapes on light, and light on dark.
struct Shape
{
    std::vector<cv::Point> contour;
    double pixelArea;
    cv::Rect box;
};

static std::vector<Shape> FindShapes(SuCannyDet* det, double threshold)
{
    const cv::Mat& image = det->image->data;
    std::vector<Shape> shapes;
    cv::Mat dark = image < threshold, light = image >= threshold;
    ToMat(det->proc, dark);
    ToMat(det->analyze, dark);
    cv::Rect inner(1, 1, image.cols - 2, image.rows - 2);
    for (const cv::Mat& binary : {dark, light})
    {
        std::vector<std::vector<cv::Point>> contours;
        cv::findContours(binary.clone(), contours, cv::RETR_EXTERNAL, cv::CHAIN_APPROX_NONE);
        for (auto& contour : contours)
        {
            cv::Rect box = cv::boundingRect(contour);
            if ((box & inner) != box || contour.size() < 5) continue; // touches the image border
            // The contour runs through the border pixels' centres: half its length adds the rest.
            double area = cv::contourArea(contour) + cv::arcLength(contour, true) / 2 + 1;
            shapes.push_back({contour, area, box});
        }
    }
    return shapes;
}

// Otsu's threshold as the first value of the light class (OpenCV's is the last dark one).
static double Otsu(const cv::Mat& image)
{
    cv::Mat ignored;
    return cv::threshold(image, ignored, 0, 255, cv::THRESH_BINARY | cv::THRESH_OTSU) + 1;
}

SUIMGPROC_API SuCannyDet* SUIMGPROC_CreateCannyDet(SuByteMat* image, SuByteMat* debug, SuMat* proc, SuMat* analyze, int circleMethod)
{
    return image ? new SuCannyDet{image, debug, proc, analyze, circleMethod} : nullptr;
}

SUIMGPROC_API void SUIMGPROC_DestroyCannyDet(SuCannyDet* det) { delete det; }

// A round shape (filling at least 80% of its enclosing circle) of the expected diameter.
SUIMGPROC_API bool SUIMGPROC_DetectCircle(SuCannyDet* det, int threshold, double expectedSize, int tolerancePerc, SUIMGPROC_FEATUREMARK* mark)
{
    if (!det) return false;
    bool found = false;
    double bestError = 0;
    for (const Shape& shape : FindShapes(det, threshold))
    {
        cv::Point2f enclosingCentre;
        float enclosingRadius;
        cv::minEnclosingCircle(shape.contour, enclosingCentre, enclosingRadius);
        double r = enclosingRadius + 0.5;
        if (shape.pixelArea < 0.8 * CV_PI * r * r) continue;
        cv::Point2d centre;
        double diameter;
        if (det->circleMethod == CIRCLE_LEASTSQUARES)
        {
            cv::RotatedRect ellipse = cv::fitEllipse(shape.contour);
            centre = ellipse.center;
            diameter = (ellipse.size.width + ellipse.size.height) / 2 + 1;
        }
        else
        {
            cv::Moments m = cv::moments(shape.contour);
            centre = cv::Point2d(m.m10 / m.m00, m.m01 / m.m00);
            diameter = 2 * std::sqrt(shape.pixelArea / CV_PI);
        }
        double error = std::abs(diameter - expectedSize);
        if (WithinTolerance(diameter, expectedSize, tolerancePerc) && (!found || error < bestError))
        {
            found = true;
            bestError = error;
            *mark = {{centre.x, centre.y}, diameter};
        }
    }
    if (found) MarkDebug(det, {mark->pntMarkCenter.dX, mark->pntMarkCenter.dY});
    return found;
}

// Four-cornered convex shapes with their mean width and height, from the image's Otsu threshold.
struct Quad
{
    cv::Point2d centre;
    double width, height;
};

static std::vector<Quad> FindQuads(SuCannyDet* det)
{
    std::vector<Quad> quads;
    for (const Shape& shape : FindShapes(det, Otsu(det->image->data)))
    {
        std::vector<cv::Point> corners;
        cv::approxPolyDP(shape.contour, corners, 0.04 * cv::arcLength(shape.contour, true), true);
        if (corners.size() != 4 || !cv::isContourConvex(corners)) continue;
        double sides[4];
        cv::Point2d centre(0, 0);
        for (int i = 0; i < 4; ++i)
        {
            sides[i] = cv::norm(corners[(i + 1) % 4] - corners[i]) + 1; // pixel centres to pixel edges
            centre += cv::Point2d(corners[i]) * 0.25;
        }
        // The shape must fill its four corners: a square, not a cross or a ring.
        if (shape.pixelArea < 0.85 * sides[0] * sides[1]) continue;
        quads.push_back({centre, (sides[0] + sides[2]) / 2, (sides[1] + sides[3]) / 2});
    }
    return quads;
}

// A square whose sides are within 15% of each other and of the expected size.
SUIMGPROC_API bool SUIMGPROC_DetectSquare(SuCannyDet* det, int expectedSize, int tolerancePerc, SUIMGPROC_FEATUREMARK* mark)
{
    if (!det) return false;
    bool found = false;
    for (const Quad& quad : FindQuads(det))
    {
        double size = (quad.width + quad.height) / 2;
        if (std::abs(quad.width - quad.height) > 0.15 * size || !WithinTolerance(size, expectedSize, tolerancePerc)) continue;
        if (!found || std::abs(size - expectedSize) < std::abs(mark->markWidth - expectedSize))
            *mark = {{quad.centre.x, quad.centre.y}, size};
        found = true;
    }
    if (found) MarkDebug(det, {mark->pntMarkCenter.dX, mark->pntMarkCenter.dY});
    return found;
}

// The largest square whose width and height (the distances between its opposite lines) differ by
// at most iLineMaxDistDiffPix.
SUIMGPROC_API bool SUIMGPROC_DetectSquare2(SuCannyDet* det, int lineMaxDistDiffPix, SUIMGPROC_FEATUREMARK* mark)
{
    if (!det) return false;
    bool found = false;
    for (const Quad& quad : FindQuads(det))
    {
        double size = (quad.width + quad.height) / 2;
        if (std::abs(quad.width - quad.height) > lineMaxDistDiffPix || (found && size <= mark->markWidth)) continue;
        *mark = {{quad.centre.x, quad.centre.y}, size};
        found = true;
    }
    if (found) MarkDebug(det, {mark->pntMarkCenter.dX, mark->pntMarkCenter.dY});
    return found;
}

// An upright cross of the expected size: a shape with a nearly square box, its centre inside and
// its box corners outside, whose line width follows from its area (A = 2*S*w - w*w).
static bool DetectCross(SuCannyDet* det, double expectedSize, int sizeTolerancePerc, double minLineWidth, double maxLineWidth, SUIMGPROC_FEATURECROSSMARK* mark)
{
    if (!det) return false;
    for (const Shape& shape : FindShapes(det, Otsu(det->image->data)))
    {
        double w = shape.box.width, h = shape.box.height, size = (w + h) / 2;
        if (std::min(w, h) < 0.8 * std::max(w, h) || !WithinTolerance(size, expectedSize, sizeTolerancePerc)) continue;
        cv::Point2d centre(shape.box.x + (w - 1) / 2, shape.box.y + (h - 1) / 2);
        cv::Point2f corner(shape.box.x + 1.0f, shape.box.y + 1.0f);
        if (cv::pointPolygonTest(shape.contour, cv::Point2f(centre), false) < 0 || cv::pointPolygonTest(shape.contour, corner, false) >= 0) continue;
        double lineWidth = size - std::sqrt(std::max(0.0, size * size - shape.pixelArea));
        if (lineWidth < minLineWidth || lineWidth > maxLineWidth) continue;
        double half = (size - 1) / 2;
        *mark = {{centre.x, centre.y}, (int)std::lround(size),
                 {{centre.x - half, centre.y}, {centre.x + half, centre.y}},
                 {{centre.x, centre.y - half}, {centre.x, centre.y + half}}};
        MarkDebug(det, centre);
        return true;
    }
    return false;
}

SUIMGPROC_API bool SUIMGPROC_DetectCross(SuCannyDet* det, double expectedSize, double expectedLineWidth, int sizeTolerancePerc, int lineWidthTolerancePerc, SUIMGPROC_FEATURECROSSMARK* mark)
{
    double tolerance = std::abs(expectedLineWidth) * lineWidthTolerancePerc / 100.0;
    return DetectCross(det, expectedSize, sizeTolerancePerc, expectedLineWidth - tolerance, expectedLineWidth + tolerance, mark);
}

SUIMGPROC_API bool SUIMGPROC_DetectCross2(SuCannyDet* det, double expectedSize, int sizeTolerancePerc, double minLineWidth, double maxLineWidth, SUIMGPROC_FEATURECROSSMARK* mark)
{
    return DetectCross(det, expectedSize, sizeTolerancePerc, minLineWidth, maxLineWidth, mark);
}

// The media is the dark (or light) region of the image's Otsu threshold; its corner of the asked
// orientation is a vertex of its outline that points out of it, away from the image border, with a
// horizontal and a vertical edge of at least iMinLineLengthPix leaving it. The one closest to the
// desired position wins.
SUIMGPROC_API bool SUIMGPROC_DetectMediaCorner(SuCannyDet* det, int contrast, int minLineLength, int orientation, SUIMGPROC_DPOINT* desired, SUIMGPROC_DPOINT* corner)
{
    if (!det) return false;
    const cv::Mat& image = det->image->data;
    double otsu = Otsu(image);
    const int dirX = (orientation == CORNER_TOPLEFT || orientation == CORNER_BOTTOMLEFT) ? 1 : -1;
    const int dirY = (orientation == CORNER_TOPLEFT || orientation == CORNER_TOPRIGHT) ? 1 : -1;
    bool found = false;
    double bestDistance = 0;
    for (int polarity : {CONTRAST_DARK, CONTRAST_LIGHT})
    {
        if (contrast != CONTRAST_DONTCARE && contrast != polarity) continue;
        cv::Mat media = polarity == CONTRAST_DARK ? image < otsu : image >= otsu;
        ToMat(det->analyze, media);
        std::vector<std::vector<cv::Point>> contours;
        cv::findContours(media, contours, cv::RETR_EXTERNAL, cv::CHAIN_APPROX_SIMPLE);
        for (const auto& contour : contours)
        {
            std::vector<cv::Point> poly;
            cv::approxPolyDP(contour, poly, 2.0, true);
            for (size_t i = 0; i < poly.size(); ++i)
            {
                cv::Point v = poly[i], a = poly[(i + poly.size() - 1) % poly.size()] - v, b = poly[(i + 1) % poly.size()] - v;
                if (v.x <= 0 || v.y <= 0 || v.x >= image.cols - 1 || v.y >= image.rows - 1) continue;
                cv::Point horizontal = std::abs(a.y) * 5 <= std::abs(a.x) ? a : b, vertical = horizontal == a ? b : a;
                if (std::abs(horizontal.y) * 5 > std::abs(horizontal.x) || std::abs(vertical.x) * 5 > std::abs(vertical.y)) continue;
                if (horizontal.x * dirX < minLineLength || vertical.y * dirY < minLineLength) continue;
                if (!media.at<uchar>(v.y + dirY, v.x + dirX)) continue; // the outline turns inward here
                double distance = std::hypot(v.x - desired->dX, v.y - desired->dY);
                if (found && distance >= bestDistance) continue;
                found = true;
                bestDistance = distance;
                *corner = {(double)v.x, (double)v.y};
            }
        }
    }
    if (found) MarkDebug(det, {corner->dX, corner->dY});
    return found;
}

// Lines are searched in an upright view of the image, turned so that the orientation's bottom is
// at the bottom: there they are horizontal.
struct UprightView
{
    cv::Mat image;
    int orientation, width, height; // of the original image

    UprightView(const cv::Mat& original, int orient) : orientation(orient), width(original.cols), height(original.rows)
    {
        if (orient == ORIENT_RIGHT) cv::rotate(original, image, cv::ROTATE_90_CLOCKWISE);
        else if (orient == ORIENT_LEFT) cv::rotate(original, image, cv::ROTATE_90_COUNTERCLOCKWISE);
        else if (orient == ORIENT_TOP) cv::rotate(original, image, cv::ROTATE_180);
        else image = original;
    }

    SUIMGPROC_DPOINT ToOriginal(cv::Point2d p) const
    {
        if (orientation == ORIENT_RIGHT) return {p.y, height - 1 - p.x};
        if (orientation == ORIENT_LEFT) return {width - 1 - p.y, p.x};
        if (orientation == ORIENT_TOP) return {width - 1 - p.x, height - 1 - p.y};
        return {p.x, p.y};
    }

    cv::Point2d ToUpright(SUIMGPROC_DPOINT p) const
    {
        if (orientation == ORIENT_RIGHT) return {height - 1 - p.dY, p.dX};
        if (orientation == ORIENT_LEFT) return {p.dY, width - 1 - p.dX};
        if (orientation == ORIENT_TOP) return {width - 1 - p.dX, height - 1 - p.dY};
        return {p.dX, p.dY};
    }

    SUIMGPROC_DLINE ToOriginal(cv::Point2d a, cv::Point2d b) const { return {ToOriginal(a), ToOriginal(b)}; }
};

// A horizontal edge in the upright view, from left to right; 'above' and 'below' are the mean
// brightness of three rows on each side.
struct EdgeLine
{
    cv::Point2d left, right;
    double above, below;
    double Length() const { return right.x - left.x; }
    double YAt(double x) const { return left.y + (right.y - left.y) * (x - left.x) / std::max(Length(), 1e-9); }
};

static double MeanOf(const cv::Mat& image, cv::Rect rect)
{
    rect &= cv::Rect(0, 0, image.cols, image.rows);
    return rect.empty() ? 0 : cv::mean(image(rect))[0];
}

// Canny edges, Hough segments of at least minLength that are nearly horizontal, and the
// segments of one edge (within 2 pixels of each other) fitted into one line.
static std::vector<EdgeLine> FindEdgeLines(SuCannyDet* det, const cv::Mat& image, int minLength)
{
    cv::Mat edges;
    cv::Canny(image, edges, 50, 150);
    ToMat(det->proc, edges);
    std::vector<cv::Vec4i> segments;
    cv::HoughLinesP(edges, segments, 1, CV_PI / 180, std::max(10, minLength / 2), std::max(minLength, 5), 3);
    std::vector<std::vector<cv::Point2f>> groups;
    for (const cv::Vec4i& s : segments)
    {
        if (std::abs(s[3] - s[1]) * 10 > std::abs(s[2] - s[0])) continue;
        double y = (s[1] + s[3]) / 2.0;
        std::vector<cv::Point2f>* points = nullptr;
        for (auto& group : groups)
            if (std::abs((group[0].y + group[1].y) / 2 - y) <= 2) { points = &group; break; }
        if (!points) { groups.emplace_back(); points = &groups.back(); }
        points->emplace_back((float)s[0], (float)s[1]);
        points->emplace_back((float)s[2], (float)s[3]);
    }
    std::vector<EdgeLine> lines;
    for (const auto& points : groups)
    {
        cv::Vec4f fit;
        cv::fitLine(points, fit, cv::DIST_L2, 0, 0.01, 0.01);
        float minX = points[0].x, maxX = points[0].x;
        for (const cv::Point2f& p : points) { minX = std::min(minX, p.x); maxX = std::max(maxX, p.x); }
        auto y = [&](double x) { return fit[3] + (x - fit[2]) * fit[1] / fit[0]; };
        // Hough's segments may cover only part of the edge: follow the edge pixels (within a row
        // of the line, over gaps of up to 3) to its ends.
        auto onEdge = [&](int x) {
            int row = (int)std::lround(y(x));
            for (int r = row - 1; r <= row + 1; ++r)
                if (x >= 0 && x < edges.cols && r >= 0 && r < edges.rows && edges.at<uint8_t>(r, x)) return true;
            return false;
        };
        for (int x = (int)minX - 1, gap = 0; x >= 0 && gap <= 3; --x) { if (onEdge(x)) { minX = (float)x; gap = 0; } else ++gap; }
        for (int x = (int)maxX + 1, gap = 0; x < edges.cols && gap <= 3; ++x) { if (onEdge(x)) { maxX = (float)x; gap = 0; } else ++gap; }
        EdgeLine line{{minX, y(minX)}, {maxX, y(maxX)}, 0, 0};
        if (line.Length() + 1 < minLength) continue;
        int top = (int)std::lround(std::min(line.left.y, line.right.y)), bottom = (int)std::lround(std::max(line.left.y, line.right.y));
        cv::Rect span((int)minX, 0, (int)(maxX - minX) + 1, 3);
        line.above = MeanOf(image, span + cv::Point(0, top - 4));
        line.below = MeanOf(image, span + cv::Point(0, bottom + 2));
        lines.push_back(line);
    }
    std::sort(lines.begin(), lines.end(), [](const EdgeLine& a, const EdgeLine& b) { return a.YAt(a.left.x) < b.YAt(b.left.x); });
    return lines;
}

static double DistanceTo(const EdgeLine& line, cv::Point2d p)
{
    double x = std::min(std::max(p.x, line.left.x), line.right.x);
    return std::hypot(p.x - x, p.y - line.YAt(x));
}

// Picks the line (or the bottom line of a pair) that the criterium asks for.
template <class T, class GetLine>
static const T* Pick(const std::vector<T>& candidates, int criterium, cv::Point2d desired, GetLine line)
{
    const T* best = nullptr;
    for (const T& c : candidates)
    {
        if (!best || (criterium == LINE_LONGEST && line(c).Length() > line(*best).Length()) ||
            (criterium == LINE_CLOSEST && DistanceTo(line(c), desired) < DistanceTo(line(*best), desired)))
            best = &c;
    }
    return best;
}

// Pairs of edges (top above bottom) that overlap with no other edge between them over that range,
// with the band between them darker or lighter than both outsides, and a thickness within the
// limits (a maximum of 0 sets none).
struct EdgePair
{
    EdgeLine top, bottom;
    int contrast;
};

static std::vector<EdgePair> FindPairs(const std::vector<EdgeLine>& lines, int topMinLength, int bottomMinLength, int minThickness, int maxThickness)
{
    std::vector<EdgePair> pairs;
    for (size_t i = 0; i < lines.size(); ++i)
        for (size_t j = i + 1; j < lines.size(); ++j)
        {
            const EdgeLine &top = lines[i], &bottom = lines[j];
            double from = std::max(top.left.x, bottom.left.x), to = std::min(top.right.x, bottom.right.x);
            if (to <= from || top.Length() + 1 < topMinLength || bottom.Length() + 1 < bottomMinLength) continue;
            bool between = false;
            for (size_t k = i + 1; k < j && !between; ++k)
                between = std::max(from, lines[k].left.x) < std::min(to, lines[k].right.x);
            if (between) continue;
            double thickness = bottom.YAt((from + to) / 2) - top.YAt((from + to) / 2);
            if (thickness < std::max(minThickness, 1) || (maxThickness > 0 && thickness > maxThickness)) continue;
            int contrast = top.below < top.above && bottom.above < bottom.below ? CONTRAST_DARK
                         : top.below > top.above && bottom.above > bottom.below ? CONTRAST_LIGHT : -1;
            if (contrast >= 0) pairs.push_back({top, bottom, contrast});
        }
    return pairs;
}

SUIMGPROC_API bool SUIMGPROC_DetectOposLine(SuCannyDet* det, int contrast, int32_t bottomLineOnly, int minThickness, int maxThickness,
                                            int topMinLength, int bottomMinLength, int /*lineType*/, int criterium, int orientation,
                                            SUIMGPROC_DPOINT desired, SUIMGPROC_FEATUREDLINE* oposLine, int* detectedContrast)
{
    if (!det) return false;
    UprightView view(det->image->data, orientation);
    std::vector<EdgeLine> lines = FindEdgeLines(det, view.image, std::min(topMinLength > 0 ? topMinLength : bottomMinLength, bottomMinLength));
    cv::Point2d target = view.ToUpright(desired);
    if (bottomLineOnly)
    {
        // A single media edge: the foreground lies above it, the contrast says how it looks.
        std::vector<std::pair<EdgeLine, int>> edges;
        for (const EdgeLine& line : lines)
        {
            int found = line.above < line.below ? CONTRAST_DARK : CONTRAST_LIGHT;
            if (line.Length() + 1 >= bottomMinLength && line.above != line.below && (contrast == CONTRAST_DONTCARE || contrast == found))
                edges.push_back({line, found});
        }
        auto best = Pick(edges, criterium, target, [](const std::pair<EdgeLine, int>& e) -> const EdgeLine& { return e.first; });
        if (!best) return false;
        oposLine->lineBottom = view.ToOriginal(best->first.left, best->first.right);
        oposLine->bIsTopLineValid = 0;
        *detectedContrast = best->second;
        MarkDebug(det, {oposLine->lineBottom.pnt1.dX, oposLine->lineBottom.pnt1.dY});
        return true;
    }
    std::vector<EdgePair> pairs;
    for (const EdgePair& pair : FindPairs(lines, topMinLength, bottomMinLength, minThickness, maxThickness))
        if (contrast == CONTRAST_DONTCARE || contrast == pair.contrast) pairs.push_back(pair);
    auto best = Pick(pairs, criterium, target, [](const EdgePair& p) -> const EdgeLine& { return p.bottom; });
    if (!best) return false;
    oposLine->lineTop = view.ToOriginal(best->top.left, best->top.right);
    oposLine->lineBottom = view.ToOriginal(best->bottom.left, best->bottom.right);
    oposLine->bIsTopLineValid = 1;
    *detectedContrast = best->contrast;
    MarkDebug(det, {oposLine->lineBottom.pnt1.dX, oposLine->lineBottom.pnt1.dY});
    return true;
}

// The right end of an opposite-line band: both its edges end within iCornerLineMaxDistDiffPix of
// each other, and the corner is where the bottom edge ends. Without a desired position the top
// band is taken, with one the band whose corner is closest to it.
SUIMGPROC_API bool SUIMGPROC_DetectOposLineRightCorner(SuCannyDet* det, int contrast, int minLineLength, int orientation, int cornerLineMaxDistDiff,
                                                       bool useDesiredPosition, SUIMGPROC_DPOINT desired, SUIMGPROC_DPOINT* corner)
{
    if (!det) return false;
    UprightView view(det->image->data, orientation);
    cv::Point2d target = view.ToUpright(desired);
    bool found = false;
    double bestDistance = 0;
    for (const EdgePair& pair : FindPairs(FindEdgeLines(det, view.image, minLineLength), minLineLength, minLineLength, 1, 0))
    {
        if ((contrast != CONTRAST_DONTCARE && contrast != pair.contrast) || std::abs(pair.top.right.x - pair.bottom.right.x) > cornerLineMaxDistDiff) continue;
        double distance = useDesiredPosition ? cv::norm(pair.bottom.right - target) : 0;
        if (found && (!useDesiredPosition || distance >= bestDistance)) continue;
        found = true;
        bestDistance = distance;
        *corner = view.ToOriginal(pair.bottom.right);
    }
    if (found) MarkDebug(det, {corner->dX, corner->dY});
    return found;
}
