/*
 * A value-type quadrilateral stored as four corner points, built from explicit corners, a
 * rectangle, an unordered list of points, or four edge lines intersected pairwise. Edges, midlines
 * and side vectors are derived on demand from corner pairs, and the bounding values Left, Top,
 * Right and Bottom each rebuild an outer StRect from GetCorners. The Clip, Inflate, Move and Round
 * methods return new instances and leave the receiver unchanged. Smaller Y is treated as top: the
 * list constructor puts the two smallest-Y points on top, and InflateTop subtracts from Y.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ElriNia
{
    public struct StQuadrangle
    {
        /// <summary>
        /// The corners are assigned only in constructors, so no method alters an existing instance.
        /// </summary>
        StPoint bottomLeft;
        StPoint topLeft;
        StPoint topRight;
        StPoint bottomRight;

        /// <summary>
        /// Parameter order is top-left, top-right, bottom-left, bottom-right, and the Clip, Inflate
        /// and Move methods below pass corners positionally in that order.
        /// </summary>
        public StQuadrangle(StPoint pntTl, StPoint pntTr, StPoint pntBl, StPoint pntBr)
        {
            bottomLeft = pntBl;
            bottomRight = pntBr;
            topLeft = pntTl;
            topRight = pntTr;
        }

        public StQuadrangle(StRect rect)
        {
            bottomRight = rect.BottomRight;
            topLeft = rect.TopLeft;
            bottomLeft = rect.BottomLeft;
            topRight = rect.TopRight;
        }

        /// <summary>
        /// Needs at least four points, because GetRange(2, 2) throws ArgumentException otherwise;
        /// only the four smallest by Y are used. For example, (0,0), (10,1), (1,9), (11,10) give
        /// top (0,0),(10,1) and bottom (1,9),(11,10), each pair ordered by X.
        /// </summary>
        public StQuadrangle(List<StPoint> points)
        {
            List<StPoint> pntsSortedY = points.OrderBy(b => b.Y).ToList();
            List<StPoint> tmpUpp = pntsSortedY.GetRange(0, 2).OrderBy(b => b.X).ToList();
            List<StPoint> tmpDownn = pntsSortedY.GetRange(2, 2).OrderBy(b => b.X).ToList();
            // When both pairs are duplicate points, the left corners become the upper point and
            // the right corners the lower point, so the top and bottom edges both run from one
            // point to the other.
            if (tmpUpp[0] == tmpUpp[1] && tmpDownn[0] == tmpDownn[1])
            {
                topLeft = tmpUpp[0];
                topRight = tmpDownn[0];

                bottomLeft = tmpUpp[0];
                bottomRight = tmpDownn[0];
            }
            else
            {
                topLeft = tmpUpp[0];
                topRight = tmpUpp[1];

                bottomLeft = tmpDownn[0];
                bottomRight = tmpDownn[1];
            }
        }

        public StQuadrangle(StLine lineTop, StLine lineBottom, StLine lineLeft, StLine lineRight)
        {
            // Each corner is the intersection of two edge lines; if Intersect yields null for a
            // pair, .Value throws InvalidOperationException.
            topLeft = lineTop.Intersect(lineLeft, false, 0).Value;
            topRight = lineTop.Intersect(lineRight, false, 0).Value;

            bottomLeft = lineBottom.Intersect(lineLeft, false, 0).Value;
            bottomRight = lineBottom.Intersect(lineRight, false, 0).Value;
        }

        /// <summary>
        /// Each bounding property builds a corner list and an StRect per call, so repeated reads
        /// repeat that work.
        /// </summary>
        public double Bottom => GetOuterRect().Bottom;

        public StPoint BottomLeft => bottomLeft;

        public StLine BottomLine => new StLine(bottomLeft, bottomRight);

        public StPoint BottomRight => bottomRight;

        public StVector BottomVector => BottomRight - BottomLeft;

        public double Left => GetOuterRect().Left;

        public StLine LeftLine => new StLine(topLeft, bottomLeft);

        /// <summary>
        /// LeftVector and RightVector point from bottom corner to top corner, and TopVector and
        /// BottomVector point from left to right.
        /// </summary>
        public StVector LeftVector => TopLeft - BottomLeft;

        public double Right => GetOuterRect().Right;

        public StLine RightLine => new StLine(topRight, bottomRight);

        public StVector RightVector => TopRight - BottomRight;

        public double Top => GetOuterRect().Top;

        public StPoint TopLeft => topLeft;

        public StLine TopLine => new StLine(topLeft, topRight);

        public StPoint TopRight => topRight;

        public StVector TopVector => TopRight - TopLeft;

        /// <summary>
        /// Equals between two quadrangles.
        /// </summary>
        /// <param name="q1">First quadrangle.</param>
        /// <param name="q2">Second quadrangle.</param>
        /// <returns>Quadrangles are equal.</returns>
        public static bool Equals(StQuadrangle q1, StQuadrangle q2)
        {
            // Compares corners with StPoint.Equals in top-left, top-right, bottom-left,
            // bottom-right order and returns false at the first mismatch; Equals(object) routes
            // here.
            StPoint tmpP;
            tmpP = q1.TopLeft;
            if (tmpP.Equals(q2.TopLeft))
            {
                tmpP = q1.TopRight;
                if (tmpP.Equals(q2.TopRight))
                {
                    tmpP = q1.BottomLeft;
                    if (tmpP.Equals(q2.BottomLeft))
                    {
                        tmpP = q1.BottomRight;
                        if (tmpP.Equals(q2.BottomRight)) return true;
                    }
                }
            }
            return false;
        }

        public static bool operator !=(StQuadrangle q1, StQuadrangle q2)
        {
            return !(q1 == q2);
        }

        public static bool operator ==(StQuadrangle q1, StQuadrangle q2)
        {
            // Uses StPoint's == on the same four corners, so == and Equals share the corner
            // comparison but go through different StPoint members.
            return q1.TopLeft == q2.TopLeft && q1.TopRight == q2.TopRight && q1.BottomLeft == q2.BottomLeft &&
                   q1.BottomRight == q2.BottomRight;
        }

        /// <summary>
        ///     Clip inner quadrangle.
        /// </summary>
        /// <param name="bottomValue">New bottom value.</param>
        /// <returns>Clipped quadrangle.</returns>
        public StQuadrangle ClipBottom(double bottomValue)
        {
            // The horizontal cut line is padded 1000 units past the outer rect on each side so it
            // reaches both slanted side edges. For corners (0,0), (10,0), (0,20), (10,20),
            // ClipBottom(15) gives the new bottom corners (0,15) and (10,15).
            StLine lineBottom = new StLine(new StPoint(Left - 1000, bottomValue),
                new StPoint(Right + 1000, bottomValue));
            StPoint? pntLeft = lineBottom.Intersect(LeftLine, true, 0);
            StPoint? pntRight = lineBottom.Intersect(RightLine, true, 0);
            // If either side edge misses the cut, the quadrangle is returned unchanged rather than
            // partially clipped.
            if (pntLeft != null && pntRight != null)
                return new StQuadrangle(topLeft, topRight, pntLeft.Value, pntRight.Value);
            return this;
        }

        /// <summary>
        ///     Clip inner quadrangle.
        /// </summary>
        /// <param name="leftValue">New left value.</param>
        /// <returns>Clipped quadrangle.</returns>
        public StQuadrangle ClipLeft(double leftValue)
        {
            // A vertical cut padded 1000 units above and below; its hits on the top and bottom
            // edges replace the left corners, and the right corners are kept.
            StLine lineLeft = new StLine(new StPoint(leftValue, Top - 1000), new StPoint(leftValue, Bottom + 1000));
            StPoint? pntTop = lineLeft.Intersect(TopLine, true, 0);
            StPoint? pntBottom = lineLeft.Intersect(BottomLine, true, 0);
            if (pntTop != null && pntBottom != null)
                return new StQuadrangle(pntTop.Value, topRight, pntBottom.Value, bottomRight);
            return this;
        }

        /// <summary>
        ///     Clip inner quadrangle.
        /// </summary>
        /// <param name="rightValue">New right value.</param>
        /// <returns>Clipped quadrangle.</returns>
        public StQuadrangle ClipRight(double rightValue)
        {
            // Same as ClipLeft, but the intersections replace the right corners.
            StLine lineRight = new StLine(new StPoint(rightValue, Top - 1000),
                new StPoint(rightValue, Bottom + 1000));
            StPoint? pntTop = lineRight.Intersect(TopLine, true, 0);
            StPoint? pntBottom = lineRight.Intersect(BottomLine, true, 0);
            if (pntTop != null && pntBottom != null)
                return new StQuadrangle(topLeft, pntTop.Value, bottomLeft, pntBottom.Value);
            return this;
        }

        /// <summary>
        ///     Clip inner quadrangle.
        /// </summary>
        /// <param name="topValue">New top value.</param>
        /// <returns>Clipped quadrangle.</returns>
        public StQuadrangle ClipTop(double topValue)
        {
            // Same as ClipBottom, but the intersections replace the top corners.
            StLine lineTop = new StLine(new StPoint(Left - 1000, topValue), new StPoint(Right + 1000, topValue));
            StPoint? pntLeft = lineTop.Intersect(LeftLine, true, 0);
            StPoint? pntRight = lineTop.Intersect(RightLine, true, 0);
            if (pntLeft != null && pntRight != null)
                return new StQuadrangle(pntLeft.Value, pntRight.Value, bottomLeft, bottomRight);
            return this;
        }

        public bool Contains(StPoint pnt)
        {
            // LeftLine and RightLine both run from top to bottom, and TopLine and BottomLine both
            // from left to right, so an interior point is on the left of exactly one line in each
            // pair. Points on an edge depend on PointIsAtLeftSide.
            bool b1 = LeftLine.PointIsAtLeftSide(pnt);
            bool b2 = RightLine.PointIsAtLeftSide(pnt);
            bool b3 = TopLine.PointIsAtLeftSide(pnt);
            bool b4 = BottomLine.PointIsAtLeftSide(pnt);
            return b1 != b2 && b3 != b4;
        }

        public override bool Equals(object o)
        {
            return o is StQuadrangle && Equals(this, (StQuadrangle) o);
        }

        public double GetBottomValue()
        {
            // The largest Y of the four corners, computed directly without building an StRect.
            return Math.Max(Math.Max(topLeft.Y, bottomLeft.Y), Math.Max(bottomRight.Y, topRight.Y));
        }

        public StPoint? GetDiagonalsIntersection()
        {
            // Returns null whenever Intersect finds no crossing of the two diagonals.
            return new StLine(TopLeft, BottomRight).Intersect(new StLine(TopRight, BottomLeft), true, 0);
        }

        public StLine GetGravityLineAlongX()
        {
            // Joins the midpoints of the left and right edges.
            return new StLine(LeftLine.PntMid, RightLine.PntMid);
        }

        public StLine GetGravityLineAlongY()
        {
            return new StLine(TopLine.PntMid, BottomLine.PntMid);
        }

        /// <summary>
        ///     Get center of gravity.
        /// </summary>
        /// <returns>Center of gravity.</returns>
        public StPoint? GetCenterOfGravity()
        {
            StLine lineX = GetGravityLineAlongX();
            StLine lineY = GetGravityLineAlongY();
            // A zero-length midline means its two end midpoints coincide, so the other midline's
            // midpoint is used instead of intersecting with a degenerate line.
            if (lineX.Length == 0) return lineY.PntMid;
            if (lineY.Length == 0) return lineX.PntMid;
            // The two midlines bisect each other, so this is the average of the corners. For
            // corners (0,0), (10,0), (0,20), (10,20), the lines (0,10)-(10,10) and (5,0)-(5,20)
            // meet at (5,10).
            return GetGravityLineAlongX().Intersect(GetGravityLineAlongY(), false, 0);
        }

        public List<StPoint> GetCorners()
        {
            // The order is top-right, top-left, bottom-left, bottom-right, which differs from the
            // constructor order, so callers must not pass this list back positionally.
            return new List<StPoint>(4) {topRight, topLeft, bottomLeft, bottomRight};
        }

        public StLine GetEdgeLine(SuRelativePosition edgeDirection)
        {
            switch (edgeDirection)
            {
                case SuRelativePosition.Top:
                    return TopLine;
                case SuRelativePosition.Bottom:
                    return BottomLine;
                case SuRelativePosition.Left:
                    return LeftLine;
                case SuRelativePosition.Right:
                // Any value other than Top, Bottom or Left, including undefined enum values,
                // yields the right edge.
                default:
                    return RightLine;
            }
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public double GetHeight()
        {
            // The height of the axis-aligned bounding rect, not of a slanted side.
            return StRect.Create(GetCorners()).Height;
        }

        public List<StLine> GetLines()
        {
            return new List<StLine>() {TopLine, BottomLine, LeftLine, RightLine};
        }

        public StRect GetOuterRect()
        {
            return StRect.Create(GetCorners());
        }

        public double GetRightValue()
        {
            return Math.Max(Math.Max(topLeft.X, bottomLeft.X), Math.Max(bottomRight.X, topRight.X));
        }

        public double GetWidth()
        {
            return StRect.Create(GetCorners()).Width;
        }

        public StQuadrangle GetWithSameLeftAndWithWidth(double dWidth)
        {
            // Keeps the left edge and offsets it perpendicularly by dWidth toward positive X,
            // giving a parallelogram. A left edge from (0,10) up to (0,0) with dWidth 5 gives
            // right corners (5,0) and (5,10).
            StVector v = LeftVector.GetPerpendicularWithPositiveX().GetVectorWithLength(dWidth);
            return new StQuadrangle(TopLeft, TopLeft + v, BottomLeft, BottomLeft + v);
        }

        public StQuadrangle Inflate(double width, double height)
        {
            // Each corner moves outward by width in X and height in Y, so the bounding size grows
            // by twice each amount; a 10 by 20 rect with Inflate(1, 2) becomes 12 by 24.
            return new StQuadrangle(topLeft + new StVector(-width, -height),
                topRight + new StVector(width, -height), bottomLeft + new StVector(-width, height),
                bottomRight + new StVector(width, height));
        }

        public StQuadrangle InflateBottom(double value)
        {
            // A positive value moves the bottom corners toward larger Y; a negative value shrinks
            // the quadrangle.
            return new StQuadrangle(topLeft, topRight, bottomLeft + new StVector(0, value),
                bottomRight + new StVector(0, value));
        }

        public StQuadrangle InflateLeft(double value)
        {
            // Moves only the left corners toward smaller X by value.
            return new StQuadrangle(topLeft + new StVector(-value, 0), topRight, bottomLeft + new StVector(-value, 0),
                bottomRight);
        }

        public StQuadrangle InflateRight(double value)
        {
            return new StQuadrangle(topLeft, topRight + new StVector(value, 0), bottomLeft,
                bottomRight + new StVector(value, 0));
        }

        public StQuadrangle InflateTop(double value)
        {
            // Moves only the top corners toward smaller Y by value.
            return new StQuadrangle(topLeft + new StVector(0, -value), topRight + new StVector(0, -value),
                bottomLeft, bottomRight);
        }

        public StQuadrangle Move(StVector v)
        {
            return new StQuadrangle(topLeft + v, topRight + v, bottomLeft + v, bottomRight + v);
        }

        public StQuadrangle Round()
        {
            // Rounding is delegated per corner to StPoint.Round.
            return new StQuadrangle(topLeft.Round(), topRight.Round(), bottomLeft.Round(), bottomRight.Round());
        }


        public StQuadrangle? TryGetLeftSideQuadrangle(StLine intersectionLineWithTopAndBottom)
        {
            // Returns the part to the left of the given line: its hits on the top and bottom edges
            // become the new right corners, and the left corners are kept. If either edge is
            // missed, it returns null.
            StPoint? topLineIntersect = TopLine.Intersect(intersectionLineWithTopAndBottom, true, false);
            if (!topLineIntersect.HasValue) return null;
            StPoint? bottomLineIntersect = BottomLine.Intersect(intersectionLineWithTopAndBottom, true, false);
            if (!bottomLineIntersect.HasValue) return null;
            return new StQuadrangle(TopLeft, topLineIntersect.Value, BottomLeft, bottomLineIntersect.Value);
        }
    }
}
