/*
 * A two-dimensional point made of two doubles, with vector arithmetic, equality, tests of nearness
 * to rectangle edges, and centroid and distance helpers, plus a triangle that holds three such
 * points. Subtracting one point from another gives a vector, and adding or subtracting a vector
 * gives a point. DistanceTo builds the difference vector and returns its Length. Transform passes
 * the point to the matrix's own Transform.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ElriNia
{
    [Serializable]
    public struct StPoint
    {
        internal double XCoord;
        internal double YCoord;

        internal static StPoint Transform(StPoint point, Matrix matrix)
        {
            return matrix.Transform(point);
        }

        public double X
        {
            get { return XCoord; }
            set { XCoord = value; }
        }

        public double Y
        {
            get { return YCoord; }
            set { YCoord = value; }
        }

        public StPoint(double x, double y)
        {
            XCoord = x;

            YCoord = y;
        }

        public static StPoint Add(StPoint point, StVector vector)
        {
            return new StPoint(point.XCoord + vector.xComponent, point.YCoord + vector.yComponent);
        }

        /// <summary>
        /// Compares with double.Equals, which counts two NaN values as equal, whereas operator ==
        /// uses == and treats NaN as unequal to everything, so a point with a NaN coordinate is
        /// Equals to itself but not == to itself.
        /// </summary>
        public static bool Equals(StPoint point1, StPoint point2)
        {
            if (point1.X.Equals(point2.X))
            {
                return point1.Y.Equals(point2.Y);
            }

            return false;
        }

        /// <summary>
        /// Takes absolute values, so the point (-3, 4) converts to a size built from 3 and 4.
        /// </summary>
        public static explicit operator StSize(StPoint point)
        {
            return new StSize(Math.Abs(point.XCoord), Math.Abs(point.YCoord));
        }

        public static explicit operator StVector(StPoint point)
        {
            return new StVector(point.XCoord, point.YCoord);
        }

        /// <summary>
        /// Averages each coordinate, so (0,0) and (2,4) give (1,2). An empty list divides 0 by 0
        /// and yields NaN coordinates rather than throwing.
        /// </summary>
        public static StPoint GetCentroid(IReadOnlyList<StPoint> lstPoints)
        {
            return new StPoint(lstPoints.Sum(b => b.X) / lstPoints.Count, lstPoints.Sum(b => b.Y) / lstPoints.Count);
        }

        public static StPoint operator -(StPoint point, StVector vector)
        {
            return new StPoint(point.XCoord - vector.xComponent, point.YCoord - vector.yComponent);
        }

        public static StVector operator -(StPoint point1, StPoint point2)
        {
            return new StVector(point1.XCoord - point2.XCoord, point1.YCoord - point2.YCoord);
        }

        public static bool operator !=(StPoint point1, StPoint point2)
        {
            return !(point1 == point2);
        }

        public static StPoint operator +(StPoint point, StVector vector)
        {
            return new StPoint(point.XCoord + vector.xComponent, point.YCoord + vector.yComponent);
        }

        public static bool operator ==(StPoint point1, StPoint point2)
        {
            return point1.X == point2.X && point1.Y == point2.Y;
        }

        public static StPoint Subtract(StPoint point, StVector vector)
        {
            return new StPoint(point.XCoord - vector.xComponent, point.YCoord - vector.yComponent);
        }

        public static StVector Subtract(StPoint point1, StPoint point2)
        {
            return new StVector(point1.XCoord - point2.XCoord, point1.YCoord - point2.YCoord);
        }

        /// <summary>
        /// Treats the argument's coordinates as an offset, so (1,2).Add((3,4)) gives (4,6).
        /// </summary>
        public StPoint Add(StPoint pnt)
        {
            return this + pnt.ToVector();
        }

        public double DistanceTo(StPoint pnt)
        {
            StVector vector = this - pnt;

            return vector.Length;
        }

        public override bool Equals(object o)
        {
            if (o == null || !(o is StPoint))
            {
                return false;
            }

            return Equals(this, (StPoint)o);
        }

        public bool Equals(StPoint value)
        {
            return Equals(this, value);
        }

        /// <summary>
        /// XORs the two coordinate hashes, so swapped coordinates such as (1,2) and (2,1) give the
        /// same hash.
        /// </summary>
        public override int GetHashCode()
        {
            return X.GetHashCode() ^ Y.GetHashCode();
        }

        /// <summary>
        /// True when Y lies within the margin of the rectangle's Bottom, with the margin's sign
        /// ignored. For example, Y 10, Bottom 12 and margin -2 give 2 &lt;= 2, which is true, while
        /// a margin of 0 demands an exact match. The other edge tests follow the same rule.
        /// </summary>
        public bool IsOnBottomOf(StRect rect, double dMargin)
        {
            return Math.Abs(Y - rect.Bottom) <= Math.Abs(dMargin);
        }

        public bool IsOnLeftOf(StRect rect, double dMargin)
        {
            return Math.Abs(X - rect.Left) <= Math.Abs(dMargin);
        }

        public bool IsOnLeftOrRightEdgeOf(StRect rect, double dMargin)
        {
            return (this.IsOnLeftOf(rect, dMargin) || this.IsOnRightOf(rect, dMargin));
        }

        public bool IsOnRightOf(StRect rect, double dMargin)
        {
            return Math.Abs(X - rect.Right) <= Math.Abs(dMargin);
        }

        public bool IsOnTopOf(StRect rect, double dMargin)
        {
            return Math.Abs(Y - rect.Top) <= Math.Abs(dMargin);
        }

        public bool IsOnTopOrBottomEdgeOf(StRect rect, double dMargin)
        {
            return IsOnTopOf(rect, dMargin) || IsOnBottomOf(rect, dMargin);
        }

        public StPoint Mult(double dValue)
        {
            return new StPoint(X * dValue, Y * dValue);
        }

        /// <summary>
        /// Changes this value in place, so calling it on a copy, such as a point read from a list
        /// or a property, changes only the copy.
        /// </summary>
        public void Offset(double offsetX, double offsetY)
        {
            XCoord += offsetX;
            YCoord += offsetY;
        }

        /// <summary>
        /// Math.Round rounds halves to the even neighbour, so 2.5 becomes 2 and 3.5 becomes 4.
        /// </summary>
        public StPoint Round()
        {
            return new StPoint(Math.Round(X), Math.Round(Y));
        }

        public StVector ToVector()
        {
            return new StVector(this.X, this.Y);
        }
    }
}


namespace Geometry.Shapes
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using ElriNia;

    /// <summary>
    /// Holds three points that are set and read through pairs of methods, and a default instance
    /// has all three at (0,0). Because it is a struct, a setter called on a copy leaves the
    /// original unchanged.
    /// </summary>
    internal struct Triangle
    {
        private StPoint firstPoint;
        private StPoint secondPoint;
        private StPoint thirdPoint;

        public StPoint GetFirstPoint() => firstPoint;

        public void SetFirstPoint(StPoint b)
        {
            firstPoint = b;
        }

        public StPoint GetSecondPoint() => secondPoint;

        public void SetSecondPoint(StPoint b)
        {
            secondPoint = b;
        }

        public StPoint GetThirdPoint() => thirdPoint;

        public void SetThirdPoint(StPoint b)
        {
            thirdPoint = b;
        }
    }
}
