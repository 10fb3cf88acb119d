/*
 * Builds SuPathFigure outlines: one method converts an existing StFigure segment by segment, and
 * the others build lines, rectangles, squares, rounded rectangles, triangles and circles from
 * sizes and points. Each builder works in the same order. It creates the figure at a start point,
 * then appends segments that each begin at the previous segment's end. Finally it either calls
 * Close or adds a last segment back to the start. The square builder and the centered-rectangle
 * builder both hand off to the StRect overload, so all three share its corner order.
 */
using System;
using System.Linq;

namespace ElriNia
{
    /// <summary>
    /// SuPath팩토리
    /// </summary>
    public static class SuPathFigureFactory
    {
        /// <summary>
        /// StFigure는 SuPathFigure로 변환
        /// </summary>
        /// <param name="stFigure"></param>
        /// <returns></returns>
        public static SuPathFigure Create(StFigure stFigure)
        {
            // An empty segment list returns null instead of a figure, because the start point can
            // only come from the first segment.
            if (!stFigure.SegmentLst.Any())
            {
                return null;
            }

            // Only the first segment's start point is used. Later segments append just their end
            // data, so each segment is taken to begin where the previous one ended.
            SuPathFigure suPathFigure = new SuPathFigure(stFigure.SegmentLst.FirstOrDefault().PntFirst);
            foreach (StSegment segment in stFigure.SegmentLst)
            {
                if (segment is StLine)
                {
                    suPathFigure.AddVectorSegment((segment as StLine).PntLast);
                    continue;
                }

                // A segment that is neither StLine nor StBezier ends the conversion with an
                // exception, so no partly built figure is returned.
                if (!(segment is StBezier))
                {
                    throw new Exception(ResourceCrypto.ResourceDecryptor.LoadResourceString(0));
                }

                StBezier stBezier = segment as StBezier;
                // Appended from ControlPoint2, ControlPoint3 and EndPoint only. No start point is
                // passed, so the figure's current end serves as the curve's start.
                suPathFigure.AddBezierSegment(stBezier.ControlPoint2, stBezier.ControlPoint3, stBezier.EndPoint);
            }

            if (stFigure.IsClosed)
            {
                suPathFigure.Close();
            }

            // The closed flag is applied before this check. A figure whose GetPntCnt is one or
            // less is treated as having no usable shape, and null is returned.
            if (suPathFigure.GetPntCnt() <= 1)
            {
                return null;
            }

            return suPathFigure;
        }



        /// <summary>
        /// 원으로 생성(시작점 좌측)
        /// </summary>
        /// <param name="dSize"></param>
        /// <param name="pntCenter"></param>
        /// <returns></returns>
        public static SuPathFigure CreateCircle(double dSize, StPoint pntCenter)
        {
            // The circle starts at its leftmost point. For dSize 10 and center (0,0), the radius
            // is 5 and the start is (-5,0).
            double radius = dSize / 2.0;
            StPoint pntEnd = pntCenter + new StVector(-radius, 0.0);
            SuPathFigure suPathFigure = new SuPathFigure(pntEnd);
            StPoint sPnt = pntEnd;
            // Four 90-degree Arc pieces around the center make the full circle. sPnt moves to the
            // last Bezier end point, so each arc begins where the previous one stopped.
            for (int i = 0; i < 4; i++)
            {
                Arc stArc = new Arc(sPnt, pntCenter, 90.0);
                foreach (StBezier item in stArc.ToBezier())
                {
                    suPathFigure.AddBezierSegment(item.ControlPoint2, item.ControlPoint3, item.EndPoint);
                    sPnt = item.EndPoint;
                }
            }

            suPathFigure.Close();
            return suPathFigure;
        }


        /// <summary>
        /// 정삼각형 SuPath생성
        /// </summary>
        /// <param name="triangle"></param>
        /// <returns></returns>
        public static SuPathFigure CreateEquilateralTriangle(StEquilateralTriangle triangle)
        {
            // The outline closes with an explicit segment back to BasePoint1 instead of a call to
            // Close.
            SuPathFigure suPathFigure = new SuPathFigure(triangle.BasePoint1);
            suPathFigure.AddVectorSegment(triangle.BasePoint2);
            suPathFigure.AddVectorSegment(triangle.TopPoint);
            suPathFigure.AddVectorSegment(triangle.BasePoint1);
            return suPathFigure;
        }




        /// <summary>
        /// 선 생성
        /// </summary>
        /// <param name="pntStart"></param>
        /// <param name="pntEnd"></param>
        /// <returns></returns>
        public static SuPathFigure CreateLine(StPoint pntStart, StPoint pntEnd)
        {
            SuPathFigure suPathFigure = new SuPathFigure(pntStart);
            suPathFigure.AddVectorSegment(pntEnd);
            return suPathFigure;
        }


        /// <summary>
        /// 직사각형 생성
        /// </summary>
        /// <param name="dSizeX"></param>
        /// <param name="dSizeY"></param>
        /// <param name="pntCenter"></param>
        /// <returns></returns>
        public static SuPathFigure CreateRectangle(double dSizeX, double dSizeY, StPoint pntCenter)
        {
            // For a 4 by 2 rectangle centered at (10,10), the top-left corner is (8,9). The StRect
            // overload then derives the other corners from it.
            StPoint pntLeftTop = pntCenter + new StVector(-dSizeX / 2.0, -dSizeY / 2.0);
            return CreateRectangle(new StRect(pntLeftTop, new StSize(dSizeX, dSizeY)));
        }


        /// <summary>
        /// 간단하게 직사각형 생성
        /// </summary>
        /// <param name="rect"></param>
        /// <returns></returns>
        public static SuPathFigure CreateRectangle(StRect rect)
        {
            _ = rect.TopLeft;
            // Corners are visited top-left, top-right, bottom-right, bottom-left and back to
            // top-left. The last segment returns to the start instead of calling Close.
            SuPathFigure suPathFigure = new SuPathFigure(rect.TopLeft);
            suPathFigure.AddVectorSegment(rect.TopRight);
            suPathFigure.AddVectorSegment(rect.BottomRight);
            suPathFigure.AddVectorSegment(rect.BottomLeft);
            suPathFigure.AddVectorSegment(rect.TopLeft);
            return suPathFigure;
        }


        /// <summary>
        /// 라운드진 직사각형 생성
        /// </summary>
        /// <param name="xVal"></param>
        /// <param name="yVal"></param>
        /// <param name="heightVal"></param>
        /// <param name="widthVal"></param>
        /// <param name="rxVal"></param>
        /// <param name="ryVal"></param>
        /// <returns></returns>
        public static SuPathFigure CreateRoundedRectangle(double xVal, double yVal, double heightVal, double widthVal, double rxVal, double ryVal)
        {
            // yVal is the top edge, and the shape extends toward smaller y by heightVal; height
            // comes before width in the parameter list. With x 0, y 10, height 4, width 6 and
            // radius 1, the path runs (1,10), (5,10), arc to (6,9), (6,7), arc to (5,6), (1,6),
            // arc to (0,7), (0,9), then arc back to (1,10).
            StPoint stPoint = new StPoint(xVal + rxVal, yVal);
            StPoint stPoint2 = new StPoint(xVal + widthVal - rxVal, yVal);
            StPoint stPoint3 = new StPoint(xVal + widthVal, yVal - ryVal);
            StPoint stPoint5 = new StPoint(xVal + widthVal, yVal - heightVal + ryVal);
            StPoint pntStart = new StPoint(xVal + widthVal - rxVal, yVal - heightVal);
            StPoint stPoint7 = new StPoint(xVal + rxVal, yVal - heightVal);
            StPoint stPoint8 = new StPoint(xVal, yVal - heightVal + ryVal);
            StPoint stPoint9 = new StPoint(xVal, yVal - ryVal);
            StEllipticalArc segment = new StEllipticalArc(stPoint5, pntStart, rxVal, ryVal, 0.0, isLargeArc: false, @clockwise: false);
            StEllipticalArc segment2 = new StEllipticalArc(stPoint7, stPoint8, rxVal, ryVal, 0.0, isLargeArc: false, @clockwise: false);
            StEllipticalArc segment3 = new StEllipticalArc(stPoint9, stPoint, rxVal, ryVal, 0.0, isLargeArc: false, @clockwise: false);
            StEllipticalArc segment4 = new StEllipticalArc(stPoint2, stPoint3, rxVal, ryVal, 0.0, isLargeArc: false, @clockwise: false);
            // The arcs are built first but appended between the straight edges in corner order.
            // Each arc starts at the point where the preceding line ended.
            SuPathFigure suPathFigure = new SuPathFigure(stPoint);
            suPathFigure.AddVectorSegment(stPoint2);
            suPathFigure.AddArcSegment(segment4);
            suPathFigure.AddVectorSegment(stPoint5);
            suPathFigure.AddArcSegment(segment);
            suPathFigure.AddVectorSegment(stPoint7);
            suPathFigure.AddArcSegment(segment2);
            suPathFigure.AddVectorSegment(stPoint9);
            suPathFigure.AddArcSegment(segment3);
            suPathFigure.Close();
            return suPathFigure;
        }




        /// <summary>
        /// 정사각형 생성(중점)
        /// </summary>
        /// <param name="dSize"></param>
        /// <param name="pntCenter"></param>
        /// <returns></returns>
        public static SuPathFigure CreateSquare(double dSize, StPoint pntCenter)
        {
            return CreateRectangle(dSize, dSize, pntCenter);
        }




        /// <summary>
        /// 생성(중점)
        /// </summary>
        /// <param name="dLength"></param>
        /// <param name="pntCenter"></param>
        /// <param name="isAlongXaxis"></param>
        /// <returns></returns>
        public static SuPathFigure CreateStraightLine(double dLength, StPoint pntCenter, bool isAlongXaxis)
        {
            // Half the length is subtracted from and added to the center. Length 10 at (0,0) along
            // x gives a line from (-5,0) to (5,0), and false lays the line along y instead.
            StVector stVector = (isAlongXaxis ? new StVector(dLength / 2.0, 0.0) : new StVector(0.0, dLength / 2.0));
            StPoint pntEnd = pntCenter - stVector;
            StPoint pntEnd2 = pntCenter + stVector;
            SuPathFigure suPathFigure = new SuPathFigure(pntEnd);
            suPathFigure.AddVectorSegment(pntEnd2);
            return suPathFigure;
        }

    }
}
