/*
 * Models a cubic Bézier segment: a start point, two inner control points and an end point, with a
 * tight bounding box that is cached and marked stale by each point setter. The intersection
 * routines turn another shape into parameter (t) values on this curve. For a line or a quadrangle
 * side, a copy is moved and turned so the line lies along X, and y(t) = 0 is solved in closed
 * form. Rectangle edges are handled by shifting a copy and solving x(t) = 0 or y(t) = 0, and other
 * curves by halving both curves until the pieces fit within the tolerance. The collected values go
 * through CleanupTvalues, and BreakAtTvalues then splits the curve at them by de Casteljau
 * subdivision.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ElriNia
{
    /// <summary>
    /// Класс "безье"
    /// </summary>
    public partial class StBezier : StSegment
    {
        /// <summary>
        /// Set by the constructors and every point setter, and cleared only by the BoundingBox
        /// getter after it recomputes _boundingBox; OffsetX and OffsetY move the points without
        /// setting it.
        /// </summary>
        private bool _boundingBoxDirty;
        /// <summary>
        /// _controlPoint1 is the start point, read and written through both ControlPoint1 and
        /// PntFirst; _controlPoint2 and _controlPoint3 are the inner points and _endPoint the end.
        /// </summary>
        private StPoint _controlPoint1;
        private StPoint _controlPoint2;
        private StPoint _controlPoint3;
        private StPoint _endPoint;
        /// <summary>
        /// Holds a usable value only while _boundingBoxDirty is false, so read it through
        /// BoundingBox.
        /// </summary>
        private StRect _boundingBox;

        public StBezier()
        {
            _boundingBoxDirty = true;
        }

        /// <summary>
        /// Copies the four points of another curve; the copy works out its own box on first use.
        /// </summary>
        public StBezier(StBezier bezier) : this(bezier.PntFirst, bezier.ControlPoint2, bezier.ControlPoint3, bezier.EndPoint)
        {
        }

        /// <summary>
        /// t = 0 maps to start and t = 1 to end.
        /// </summary>
        public StBezier(StPoint start, StPoint control2, StPoint control3, StPoint end)
        {
            _controlPoint1 = start;
            _controlPoint2 = control2;
            _controlPoint3 = control3;
            _endPoint = end;
            _boundingBoxDirty = true;
        }

        /// <summary>
        /// Subdivision search for crossings of two curves. bezier1 stands for the range [t0, t1] of
        /// the first original curve, and bezier2 for [u0, u1] of the second. When both pieces'
        /// boxes are no wider and no taller than the tolerance, the midpoint of [t0, t1] is
        /// recorded as a t value on the first curve. Otherwise, if the boxes meet, each curve is
        /// halved and the four pairs of halves are searched in turn. Returns false once ten values
        /// are held, which stops every call up the chain.
        /// </summary>
        private static bool AddBezierIntersectionTvalues(
          StBezier bezier1,
          StBezier bezier2,
          List<double> lstIntersectionTvalues,
          double dCalculationErrorConstant,
          double t0,
          double t1,
          double u0,
          double u1)
        {
            StRect boundingBox1;
            StRect boundingBox2;
            if (bezier1.BoundingBox.Width <= dCalculationErrorConstant && bezier1.BoundingBox.Height <= dCalculationErrorConstant && bezier2.BoundingBox.Width <= dCalculationErrorConstant && bezier2.BoundingBox.Height <= dCalculationErrorConstant)
            {
                // Example: a leaf range [0.5, 0.5625] gives 0.53125. The clamp keeps the value in
                // [0, 1], and the Contains check skips exact repeats only.
                double tMiddle = (t1 + t0) / 2.0;
                if (tMiddle < 0.0)
                    tMiddle = 0.0;
                else if (tMiddle > 1.0)
                    tMiddle = 1.0;
                if (!lstIntersectionTvalues.Contains(tMiddle))
                    lstIntersectionTvalues.Add(tMiddle);
                // Ten or more values end the search; AddIntersectionsWithBezier then takes the
                // curves to overlap.
                if (lstIntersectionTvalues.Count >= 10)
                    return false;
                return true;
            }
            // Boxes that do not meet cannot hold a crossing, so that pair adds nothing and returns
            // true without splitting.
            if (bezier1.BoundingBox.IntersectsWith(bezier2.BoundingBox))
            {
                // These are the midpoints of the parent ranges in global parameters, so the halves
                // from SplitAt(0.5) map back to [t0,tMiddle], [tMiddle,t1], [u0,uMiddle] and [uMiddle,u1].
                double tMiddle = t0 + (t1 - t0) / 2.0;
                double uMiddle = u0 + (u1 - u0) / 2.0;
                StBezier bez1;
                StBezier bez2;
                // A split at 0.5 never yields a null half, so bez1 to bez4 are always set.
                bezier1.SplitAt(0.5, out bez1, out bez2);
                StBezier bez3;
                StBezier bez4;
                bezier2.SplitAt(0.5, out bez3, out bez4);
                boundingBox1 = bez1.BoundingBox;
                if (boundingBox1.IntersectsWith(bez3.BoundingBox) && !AddBezierIntersectionTvalues(bez1, bez3, lstIntersectionTvalues, dCalculationErrorConstant, t0, tMiddle, u0, uMiddle))
                    return false;
                boundingBox1 = bez1.BoundingBox;
                if (boundingBox1.IntersectsWith(bez4.BoundingBox) && !AddBezierIntersectionTvalues(bez1, bez4, lstIntersectionTvalues, dCalculationErrorConstant, t0, tMiddle, uMiddle, u1))
                    return false;
                boundingBox2 = bez2.BoundingBox;
                if (boundingBox2.IntersectsWith(bez3.BoundingBox) && !AddBezierIntersectionTvalues(bez2, bez3, lstIntersectionTvalues, dCalculationErrorConstant, tMiddle, t1, u0, uMiddle))
                    return false;
                boundingBox2 = bez2.BoundingBox;
                if (boundingBox2.IntersectsWith(bez4.BoundingBox) && !AddBezierIntersectionTvalues(bez2, bez4, lstIntersectionTvalues, dCalculationErrorConstant, tMiddle, t1, uMiddle, u1))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// One coordinate of a cubic Bézier in Bernstein form: a(1-t)^3 + 3b(1-t)^2 t + 3c(1-t)t^2
        /// + d t^3. Example: a = 0, b = 1, c = 1, d = 0 at t = 0.5 gives 0.375 + 0.375 = 0.75.
        /// </summary>
        private static double EvaluateCubic(
          double aDouble,
          double bDouble,
          double cDouble,
          double dDouble,
          double tDouble)
        {
            double oneMinusT = 1.0 - tDouble;
            double oneMinusTSquared = oneMinusT * oneMinusT;
            double tSquared = tDouble * tDouble;
            return aDouble * (oneMinusT * oneMinusTSquared) + bDouble * 3.0 * oneMinusTSquared * tDouble + cDouble * 3.0 * oneMinusT * tSquared + dDouble * tSquared * tDouble;
        }

        /// <summary>
        /// True for values in the closed range [0, 1]. NaN, which the root solvers get from a
        /// negative square root or 0/0, fails every comparison and is rejected. Infinities from a
        /// zero divisor fall outside the range.
        /// </summary>
        private static bool IsValidTvalue(double dDouble)
        {
            return (dDouble == 0.0 || dDouble > 0.0 && dDouble <= 1.0 || dDouble == 1.0) && !double.IsNaN(dDouble);
        }

        /// <summary>
        /// Appends the t values where this curve crosses the segment line, which may be at any
        /// angle. Copies of both are moved so the line starts at the origin, then turned by the
        /// negated line angle so the line lies along X. The roots of the curve copy's y(t) are then
        /// the crossings, and X tells whether each lies within the line's length. Example: a line
        /// from (2,2) to (4,4) has an atan2 of 45 degrees, so the copies are shifted by (-2,-2) and
        /// turned by -45 degrees.
        /// </summary>
        private void CheckIntersectionWithAxisAlignedLine(StLine line, List<double> lstTvalues, double dCalcConst)
        {
            // Boxes that do not meet within the tolerance cannot cross, so the rest is skipped.
            if (!line.BoundingBox.IntersectsWith(BoundingBox, dCalcConst))
                return;
            SuTransform suTransform = new SuTransform();
            double fromDegrees = SuConvertUnits.RadiansToDegrees(-Math.Atan2(line.PntLast.Y - line.PntFirst.Y, line.PntLast.X - line.PntFirst.X));
            suTransform.Translate(-line.PntFirst.X, -line.PntFirst.Y);
            suTransform.Rotate(fromDegrees);
            StLine segm1 = new StLine(line);
            suTransform.Transform(segm1);
            // The transform is applied to copies, so this curve and the given line stay unchanged.
            StBezier segm2 = new StBezier(this);
            suTransform.Transform(segm2);
            // bForX false solves y(t) = 0. bCheckEndPoints true also admits curve ends that lie
            // within dCalcConst of the axis.
            // Only this line's crossings are filtered; values found on earlier lines stay.
            List<double> lstLineTvalues = new List<double>();
            segm2.AddAxisCrossingTvalues(lstLineTvalues, false, true, dCalcConst);
            // Cleanup runs on this line's values before the segment-length filter below.
            CleanupTvalues(lstLineTvalues, dCalcConst);
            List<double> lstDoubles = new List<double>(lstLineTvalues.Count);
            foreach (double tValue in lstLineTvalues)
            {
                StPoint position = segm2.GetPosition(tValue);
                // A crossing is dropped when its X lies on the same side of both line ends,
                // meaning outside the segment, unless it is within dCalcConst of an end. Removal
                // is done in a second pass so that lstLineTvalues is not changed while it is
                // being enumerated.
                if ((position.X > segm1.PntFirst.X) == (position.X > segm1.PntLast.X) && position.DistanceTo(segm1.PntFirst) > dCalcConst && position.DistanceTo(segm1.PntLast) > dCalcConst)
                    lstDoubles.Add(tValue);
            }
            foreach (double item in lstDoubles)
                lstLineTvalues.Remove(item);
            lstTvalues.AddRange(lstLineTvalues);
        }

        /// <summary>
        /// Finds crossings with another curve. After a box test, the subdivision search runs over
        /// the full ranges [0,1] and [0,1]. If it stops at ten values,
        /// AddIntersectionsWithOverlapping is called on the same list, which keeps the values
        /// already found. CleanupTvalues then runs over the whole list, including any values the
        /// caller put in.
        /// </summary>
        private void AddIntersectionsWithBezier(
          StBezier bez,
          List<double> lstTvalues,
          double dCalculationErrorConstant)
        {
            if (!bez.BoundingBox.IntersectsWith(BoundingBox, dCalculationErrorConstant))
                return;
            if (!AddBezierIntersectionTvalues(this, bez, lstTvalues, dCalculationErrorConstant, 0.0, 1.0, 0.0, 1.0))
                AddIntersectionsWithOverlapping(bez, lstTvalues, dCalculationErrorConstant);
            CleanupTvalues(lstTvalues, dCalculationErrorConstant);
        }

        /// <summary>
        /// Shifts a copy so that x = xValue becomes x = 0, then solves x(t) = 0. With
        /// bCheckEndPoints false and zero tolerance, only exact roots in [0, 1] count. The vertical
        /// line has no ends here, so callers filter the points by range.
        /// </summary>
        private void AddIntersectionsWithVerticalLine(double xValue, List<double> lstTvalues)
        {
            StBezier bez = new StBezier(this);
            bez.OffsetX(-xValue);
            bez.AddAxisCrossingTvalues(lstTvalues, true, false, 0.0);
        }

        /// <summary>
        /// Works like the vertical case for y = yValue, solving y(t) = 0 on a copy shifted by
        /// -yValue.
        /// </summary>
        private void AddIntersectionsWithHorizontalLine(double yValue, List<double> lstTvalues)
        {
            StBezier bez = new StBezier(this);
            bez.OffsetY(-yValue);
            bez.AddAxisCrossingTvalues(lstTvalues, false, false, 0.0);
        }

        /// <summary>
        /// Finds where x'(t) or y'(t) is zero strictly inside (0, 1); only there can the curve
        /// reach past its end points, which RecalculateBoundingBox relies on. With d0, d1 and d2
        /// the scaled point differences, B'(t) = (d0 - 2d1 + d2)t^2 + 2(d1 - d0)t + d0, which gives
        /// coefA, coefB and coefC. Example for X values 0, 1, 1, 0: d0 = 3, d1 = 0, d2 = -3, so
        /// coefA = 0, coefB = -6, coefC = 3, and the linear branch gives t = 0.5.
        /// </summary>
        private void AddExtremaTvalues(List<double> lstTvaluesForX, List<double> lstTvaluesForY)
        {
            StPoint d0 = new StPoint(3.0 * (ControlPoint2.X - PntFirst.X), 3.0 * (ControlPoint2.Y - PntFirst.Y));
            StPoint d1 = new StPoint(3.0 * (ControlPoint3.X - ControlPoint2.X), 3.0 * (ControlPoint3.Y - ControlPoint2.Y));
            StPoint d2 = new StPoint(3.0 * (EndPoint.X - ControlPoint3.X), 3.0 * (EndPoint.Y - ControlPoint3.Y));
            StPoint coefA = new StPoint(d0.X - 2.0 * d1.X + d2.X, d0.Y - 2.0 * d1.Y + d2.Y);
            StPoint coefB = new StPoint(2.0 * (d1.X - d0.X), 2.0 * (d1.Y - d0.Y));
            StPoint coefC = d0;
            // Quadratic derivative: two roots when the discriminant is positive, one double root
            // when it is zero, none when it is negative.
            if (coefA.X != 0.0)
            {
                double d = coefB.X * coefB.X - 4.0 * coefA.X * coefC.X;
                double twoA = coefA.X * 2.0;
                if (d > 0.0)
                {
                    double sqrtD = Math.Sqrt(d);
                    double tDouble1 = (-coefB.X + sqrtD) / twoA;
                    double tDouble2 = (-coefB.X - sqrtD) / twoA;
                    if (tDouble1 > 0.0 && tDouble1 < 1.0)
                        lstTvaluesForX.Add(tDouble1);
                    if (tDouble2 > 0.0 && tDouble2 < 1.0)
                        lstTvaluesForX.Add(tDouble2);
                }
                else if (d == 0.0)
                {
                    double tDouble = -coefB.X / twoA;
                    if (tDouble > 0.0 && tDouble < 1.0)
                        lstTvaluesForX.Add(tDouble);
                }
            }
            else if (coefC.X != 0.0)
            {
                // coefA is zero, so the derivative is linear. If coefB is also zero, the division
                // gives an infinity that the range test rejects. A zero coefC would put the root
                // at t = 0, which the end points already cover.
                double tDouble = -coefC.X / coefB.X;
                if (tDouble > 0.0 && tDouble < 1.0)
                    lstTvaluesForX.Add(tDouble);
            }
            // The Y part repeats the X logic but uses early returns, since nothing follows it.
            if (coefA.Y != 0.0)
            {
                double d = coefB.Y * coefB.Y - 4.0 * coefA.Y * coefC.Y;
                double twoA = coefA.Y * 2.0;
                if (d > 0.0)
                {
                    double sqrtD = Math.Sqrt(d);
                    double tDouble1 = (-coefB.Y + sqrtD) / twoA;
                    double tDouble2 = (-coefB.Y - sqrtD) / twoA;
                    if (tDouble1 > 0.0 && tDouble1 < 1.0)
                        lstTvaluesForY.Add(tDouble1);
                    if (tDouble2 <= 0.0 || tDouble2 >= 1.0)
                        return;
                    lstTvaluesForY.Add(tDouble2);
                    return;
                }
                if (d != 0.0)
                    return;
                double tDouble = -coefB.Y / twoA;
                if (tDouble <= 0.0 || tDouble >= 1.0)
                    return;
                lstTvaluesForY.Add(tDouble);
            }
            else
            {
                if (coefC.Y == 0.0)
                    return;
                double tDouble = -coefC.Y / coefB.Y;
                if (tDouble <= 0.0 || tDouble >= 1.0)
                    return;
                lstTvaluesForY.Add(tDouble);
            }
        }

        /// <summary>
        /// Adds the t values in [0, 1] where the chosen coordinate of this curve is zero: X when
        /// bForX is true, else Y. bCheckEndPoints also adds 0 and 1 when an end lies within
        /// dCalcConst of zero; those two adds skip the Contains check. The Bernstein coefficients
        /// are rewritten in power form (cubic t^3 + quadratic t^2 + linear t + constant) and solved
        /// in closed form.
        /// </summary>
        private void AddAxisCrossingTvalues(List<double> lstTvalues, bool bForX, bool bCheckEndPoints, double dCalcConst)
        {
            if (bCheckEndPoints)
            {
                if (bForX)
                {
                    if (Math.Abs(PntFirst.X) <= dCalcConst)
                        lstTvalues.Add(0.0);
                    if (Math.Abs(EndPoint.X) <= dCalcConst)
                        lstTvalues.Add(1.0);
                }
                else
                {
                    if (Math.Abs(PntFirst.Y) <= dCalcConst)
                        lstTvalues.Add(0.0);
                    if (Math.Abs(EndPoint.Y) <= dCalcConst)
                        lstTvalues.Add(1.0);
                }
            }
            double p0;
            double p1;
            double p2;
            double p3;
            if (bForX)
            {
                p0 = PntFirst.X;
                p1 = ControlPoint2.X;
                p2 = ControlPoint3.X;
                p3 = EndPoint.X;
            }
            else
            {
                p0 = PntFirst.Y;
                p1 = ControlPoint2.Y;
                p2 = ControlPoint3.Y;
                p3 = EndPoint.Y;
            }
            // Below 1e-06 the coordinate is treated as at most quadratic in t. Example: 0, 1, 1, 0
            // gives cubic = 0, quadratic = -3, linear = 3 and constant = 0, whose roots are t = 0
            // and t = 1.
            double cubic = -p0 + 3.0 * p1 - 3.0 * p2 + p3;
            if (Math.Abs(cubic) < 1e-06)
            {
                double quadratic = 3.0 * p0 - 6.0 * p1 + 3.0 * p2;
                double linear = -3.0 * p0 + 3.0 * p1;
                double constant = p0;
                if (Math.Abs(quadratic) < 1e-06)
                {
                    // Linear case. A zero linear term gives an infinity or NaN, which
                    // IsValidTvalue rejects.
                    double tLinear = -constant / linear;
                    if (!lstTvalues.Contains(tLinear) && IsValidTvalue(tLinear))
                        lstTvalues.Add(tLinear);
                }
                else
                {
                    double discriminant = linear * linear - 4.0 * quadratic * constant;
                    double denominator = 2.0 * quadratic;
                    if (discriminant == 0.0)
                    {
                        double tDouble = -linear / denominator;
                        if (!lstTvalues.Contains(tDouble) && IsValidTvalue(tDouble))
                            lstTvalues.Add(tDouble);
                    }
                    else
                    {
                        // A negative discriminant makes Math.Sqrt return NaN, so both roots are
                        // rejected.
                        double sqrtDiscriminant = Math.Sqrt(discriminant);
                        double tDouble1 = (-linear + sqrtDiscriminant) / denominator;
                        double tDouble2 = (-linear - sqrtDiscriminant) / denominator;
                        if (!lstTvalues.Contains(tDouble1) && IsValidTvalue(tDouble1))
                            lstTvalues.Add(tDouble1);
                        if (!lstTvalues.Contains(tDouble2) && IsValidTvalue(tDouble2))
                            lstTvalues.Add(tDouble2);
                    }
                }
            }
            else
            {
                // Dividing by the leading term gives the monic t^3 + a t^2 + b t + c. Substituting
                // t = x - a/3 gives x^3 + 3q x + r = 0, where q is a third of the reduced linear
                // term and r its constant. The sign of (r/2)^2 + q^3 picks the branch.
                double a = (3.0 * p0 - 6.0 * p1 + 3.0 * p2) / cubic;
                double b = (-3.0 * p0 + 3.0 * p1) / cubic;
                double c = p0 / cubic;
                double q = (3.0 * b - a * a) / 3.0 / 3.0;
                double r = (2.0 * a * a * a - 9.0 * a * b + 27.0 * c) / 27.0;
                double halfR = r / 2.0;
                double discriminant = halfR * halfR + q * q * q;
                if (discriminant < 0.0)
                {
                    // Three distinct real roots, found in trigonometric form. radius is
                    // (-q)^(3/2), so scale equals 2*sqrt(-q). cosPhi is clamped to [-1, 1] so that
                    // rounding cannot make Math.Acos return NaN.
                    double negQ = -q;
                    double radius = Math.Sqrt(negQ * negQ * negQ);
                    double cosPhi = -r / (2.0 * radius);
                    double phi = Math.Acos(cosPhi < -1.0 ? -1.0 : cosPhi > 1.0 ? 1.0 : cosPhi);
                    double scale = 2.0 * SuMath.CubeRoot(radius);
                    double root1 = scale * Math.Cos(phi / 3.0) - a / 3.0;
                    double root2 = scale * Math.Cos((phi + 2.0 * Math.PI) / 3.0) - a / 3.0;
                    double root3 = scale * Math.Cos((phi + 4.0 * Math.PI) / 3.0) - a / 3.0;
                    if (!lstTvalues.Contains(root1) && IsValidTvalue(root1))
                        lstTvalues.Add(root1);
                    if (!lstTvalues.Contains(root2) && IsValidTvalue(root2))
                        lstTvalues.Add(root2);
                    if (!lstTvalues.Contains(root3) && IsValidTvalue(root3))
                        lstTvalues.Add(root3);
                }
                else if (discriminant == 0.0)
                {
                    // Zero discriminant: a double root -u - a/3 and a single root 2u - a/3, with u
                    // the real cube root of -r/2. Both branches pass CubeRoot a non-negative
                    // value.
                    double u = halfR < 0.0 ? SuMath.CubeRoot(-halfR) : -SuMath.CubeRoot(halfR);
                    double root1 = 2.0 * u - a / 3.0;
                    double root2 = -u - a / 3.0;
                    if (!lstTvalues.Contains(root1) && IsValidTvalue(root1))
                        lstTvalues.Add(root1);
                    if (!lstTvalues.Contains(root2) && IsValidTvalue(root2))
                        lstTvalues.Add(root2);
                }
                else
                {
                    // One real root by Cardano's formula: u - v - a/3, with u = cbrt(-r/2 + sqrt
                    // D) and v = cbrt(r/2 + sqrt D).
                    double sqrtDiscriminant = Math.Sqrt(discriminant);
                    double u = SuMath.CubeRoot(-halfR + sqrtDiscriminant);
                    double v = SuMath.CubeRoot(halfR + sqrtDiscriminant);
                    double root = u - v - a / 3.0;
                    if (!lstTvalues.Contains(root) && IsValidTvalue(root))
                        lstTvalues.Add(root);
                }
            }
        }

        /// <summary>
        /// De Casteljau split at t. first covers [0, t] of this curve and second covers [t, 1];
        /// both are new objects whose boxes are computed on use. At exactly 0 or 1 the empty half
        /// is null and the other half is a copy of this curve.
        /// </summary>
        private void SplitAt(double t, out StBezier first, out StBezier second)
        {
            if (t == 0.0)
            {
                first = null;
                second = new StBezier(this);
                return;
            }
            if (t == 1.0)
            {
                second = null;
                first = new StBezier(this);
                return;
            }
            first = new StBezier();
            second = new StBezier();
            first.PntFirst = PntFirst;
            second.EndPoint = EndPoint;
            // With P0..P3 the points and Pij the interpolations at t, first gets P0, P01, P012,
            // P0123 and second gets P0123, P123, P23, P3. Example at 0.5 with X values 0, 1, 1, 0:
            // P01 = 0.5, P12 = 1, P23 = 0.5 and P012 = P123 = 0.75, so both halves meet at X =
            // 0.75.
            first.ControlPoint2 = PntFirst + (ControlPoint2 - PntFirst) * t;
            second.ControlPoint3 = ControlPoint3 + (EndPoint - ControlPoint3) * t;
            StPoint middle = ControlPoint2 + (ControlPoint3 - ControlPoint2) * t;
            first.ControlPoint3 = first.ControlPoint2 + (middle - first.ControlPoint2) * t;
            second.ControlPoint2 = middle + (second.ControlPoint3 - middle) * t;
            first.EndPoint = first.ControlPoint3 + (second.ControlPoint2 - first.ControlPoint3) * t;
            second.PntFirst = first.EndPoint;
        }

        /// <summary>
        /// Sorts lstTvalues in place, so the caller's list is reordered as well; the points then
        /// follow increasing t.
        /// </summary>
        private List<StPoint> GetSortedPositions(List<double> lstTvalues)
        {
            List<StPoint> lstPoints = new List<StPoint>();
            lstTvalues.Sort();
            foreach (double tValue in lstTvalues)
                lstPoints.Add(GetPosition(tValue));
            return lstPoints;
        }

        /// <summary>
        /// Evaluates one coordinate at t; RecalculateBoundingBox needs only the coordinate of each
        /// extremum.
        /// </summary>
        private double GetXAt(double t)
        {
            return EvaluateCubic(_controlPoint1.X, _controlPoint2.X, _controlPoint3.X, _endPoint.X, t);
        }

        private double GetYAt(double t)
        {
            return EvaluateCubic(_controlPoint1.Y, _controlPoint2.Y, _controlPoint3.Y, _endPoint.Y, t);
        }

        /// <summary>
        /// Inclusive test of xValue between the Left and Right of the curve's box; reading
        /// BoundingBox may recompute it.
        /// </summary>
        private bool IsWithinHorizontalRange(double xValue)
        {
            if (xValue >= BoundingBox.Left)
                return xValue <= BoundingBox.Right;
            return false;
        }

        /// <summary>
        /// Inclusive test of yValue between the Top and Bottom of the curve's box.
        /// </summary>
        private bool IsWithinVerticalRange(double yValue)
        {
            if (yValue >= BoundingBox.Top)
                return yValue <= BoundingBox.Bottom;
            return false;
        }

        private void InvalidateBoundingBox()
        {
            _boundingBoxDirty = true;
        }

        /// <summary>
        /// Builds a tight box. It starts from the rectangle spanning the two end points and grows
        /// it to each interior X and Y extremum. Control points are not used, as they can lie off
        /// the curve. Example: X values 0, 1, 1, 0 have an extremum at t = 0.5 with x = 0.75, so
        /// the width grows from 0 to 0.75.
        /// </summary>
        private void RecalculateBoundingBox()
        {
            List<double> lstTvaluesForX = new List<double>();
            List<double> lstTvaluesForY = new List<double>();
            AddExtremaTvalues(lstTvaluesForX, lstTvaluesForY);
            StRect rect = new StRect(PntFirst, EndPoint);
            foreach (double tValue in lstTvaluesForX)
            {
                double x = GetXAt(tValue);
                if (rect.Left > x)
                {
                    // Moving Location left by dx while adding dx to Width keeps Right in place.
                    double dx = rect.Left - x;
                    rect.Location = new StPoint(x, rect.Top);
                    rect.Width += dx;
                }
                else if (rect.Right < x)
                {
                    rect.Width = x - rect.Left;
                }
            }
            foreach (double tValue in lstTvaluesForY)
            {
                double y = GetYAt(tValue);
                if (rect.Top > y)
                {
                    double dy = rect.Top - y;
                    rect.Location = new StPoint(rect.Left, y);
                    rect.Height += dy;
                }
                else if (rect.Bottom < y)
                {
                    rect.Height = y - rect.Top;
                }
            }
            _boundingBox = rect;
        }

        /// <summary>
        /// Moves all four points along X without marking the box stale. The cached box is shifted
        /// by the same amount, so a box that was already computed stays correct for the moved
        /// curve.
        /// </summary>
        private void OffsetX(double dx)
        {
            _controlPoint1.X += dx;
            _controlPoint2.X += dx;
            _controlPoint3.X += dx;
            _endPoint.X += dx;
            _boundingBox.X += dx;
        }

        private void OffsetY(double dy)
        {
            _controlPoint1.Y += dy;
            _controlPoint2.Y += dy;
            _controlPoint3.Y += dy;
            _endPoint.Y += dy;
            _boundingBox.Y += dy;
        }

        /// <summary>
        /// Finds where the curve crosses the edges of an axis-aligned rectangle. Values from the
        /// edges are gathered in their own list, so the filter below touches only them.
        /// CleanupTvalues then runs over the whole output list.
        /// </summary>
        protected override void AddIntersectionsWith(StRect rect, List<double> lstIntersectionTvalues, double dCalculationErrorConstant)
        {
            // Only edges whose coordinate falls within the curve's box can be crossed, so the
            // others are skipped. Crossings off the edges' length are dropped.
            if (!HasBoundingBoxOverlapWith(rect))
                return;
            List<double> lstEdgeTvalues = new List<double>();
            if (IsWithinHorizontalRange(rect.Left))
                AddIntersectionsWithVerticalLine(rect.Left, lstEdgeTvalues);
            if (IsWithinHorizontalRange(rect.Right))
                AddIntersectionsWithVerticalLine(rect.Right, lstEdgeTvalues);
            if (IsWithinVerticalRange(rect.Top))
                AddIntersectionsWithHorizontalLine(rect.Top, lstEdgeTvalues);
            if (IsWithinVerticalRange(rect.Bottom))
                AddIntersectionsWithHorizontalLine(rect.Bottom, lstEdgeTvalues);
            // Growing by the tolerance keeps crossings at the corners, or on the edges, that
            // rounding puts just outside rect.
            StRect edges = StRect.Inflate(rect, dCalculationErrorConstant, dCalculationErrorConstant);
            lstIntersectionTvalues.AddRange(lstEdgeTvalues.Where(t => edges.Contains(GetPosition(t))));
            CleanupTvalues(lstIntersectionTvalues, dCalculationErrorConstant);
        }

        /// <summary>
        /// Each of the four sides goes through CheckIntersectionWithAxisAlignedLine, which handles
        /// a side at any angle; the outer rectangle serves only as an early exit.
        /// </summary>
        protected override void AddIntersectionsWith(StQuadrangle q, List<double> lstIntersectionTvalues, double dCalculationErrorConstant)
        {
            if (!HasBoundingBoxOverlapWith(q.GetOuterRect()))
                return;
            CheckIntersectionWithAxisAlignedLine(q.TopLine, lstIntersectionTvalues, dCalculationErrorConstant);
            CheckIntersectionWithAxisAlignedLine(q.BottomLine, lstIntersectionTvalues, dCalculationErrorConstant);
            CheckIntersectionWithAxisAlignedLine(q.LeftLine, lstIntersectionTvalues, dCalculationErrorConstant);
            CheckIntersectionWithAxisAlignedLine(q.RightLine, lstIntersectionTvalues, dCalculationErrorConstant);
            CleanupTvalues(lstIntersectionTvalues, dCalculationErrorConstant);
        }

        /// <summary>
        /// There is no overall box test here, as each line makes its own. An empty sequence adds
        /// nothing, but CleanupTvalues still runs on the list.
        /// </summary>
        protected override void AddIntersectionsWith(IEnumerable<StLine> lines, List<double> lstIntersectionTvalues, double dCalculationErrorConstant)
        {
            foreach (StLine line in lines)
                CheckIntersectionWithAxisAlignedLine(line, lstIntersectionTvalues, dCalculationErrorConstant);
            CleanupTvalues(lstIntersectionTvalues, dCalculationErrorConstant);
        }

        /// <summary>
        /// Recomputes only after a constructor or point setter has marked the box stale.
        /// </summary>
        public override StRect BoundingBox
        {
            get
            {
                if (_boundingBoxDirty)
                {
                    RecalculateBoundingBox();
                    _boundingBoxDirty = false;
                }
                return _boundingBox;
            }
        }

        /// <summary>
        /// ControlPoint1 and PntFirst share _controlPoint1; each point setter marks the box stale.
        /// </summary>
        public StPoint ControlPoint1
        {
            get { return _controlPoint1; }
            set
            {
                _controlPoint1 = value;
                InvalidateBoundingBox();
            }
        }

        public StPoint ControlPoint2
        {
            get { return _controlPoint2; }
            set
            {
                _controlPoint2 = value;
                InvalidateBoundingBox();
            }
        }

        public StPoint ControlPoint3
        {
            get { return _controlPoint3; }
            set
            {
                _controlPoint3 = value;
                InvalidateBoundingBox();
            }
        }

        public StPoint EndPoint
        {
            get { return _endPoint; }
            set
            {
                _endPoint = value;
                InvalidateBoundingBox();
            }
        }

        public override StPoint PntFirst
        {
            get { return _controlPoint1; }
            set
            {
                _controlPoint1 = value;
                InvalidateBoundingBox();
            }
        }

        /// <summary>
        /// Goes through EndPoint, so setting PntLast also marks the box stale.
        /// </summary>
        public override StPoint PntLast
        {
            get { return EndPoint; }
            set { EndPoint = value; }
        }

        public static bool operator !=(StBezier bez1, StBezier bez2)
        {
            return !(bez1 == bez2);
        }

        /// <summary>
        /// Compares the four points in order, exactly. The casts to object test for null without
        /// calling this operator again; two nulls are equal, one null is not. A curve and its
        /// reverse are unequal here, while IsDouble accepts them.
        /// </summary>
        public static bool operator ==(StBezier bez1, StBezier bez2)
        {
            if ((object)bez1 == null || (object)bez2 == null)
                return ((object)bez1 == null) == ((object)bez2 == null);
            if (!(bez1.PntFirst == bez2.PntFirst))
                return false;
            if (!(bez1.ControlPoint2 == bez2.ControlPoint2))
                return false;
            if (!(bez1.ControlPoint3 == bez2.ControlPoint3))
                return false;
            return bez1.EndPoint == bez2.EndPoint;
        }

        /// <summary>
        /// Breaks at the rectangle crossings; with bBreakAtEndPoints false, values of 0 and 1 cause
        /// no split.
        /// </summary>
        public override List<StSegment> BreakAtIntersections(StRect rect, double dCalculationErrorConstant)
        {
            List<double> lstTvalues = new List<double>();
            AddIntersectionsWith(rect, lstTvalues, dCalculationErrorConstant);
            return BreakAtTvalues(lstTvalues, false);
        }

        public override List<StSegment> BreakAtIntersections(StQuadrangle q, double dCalculationErrorConstant)
        {
            List<double> lstTvalues = new List<double>();
            AddIntersectionsWith(q, lstTvalues, dCalculationErrorConstant);
            return BreakAtTvalues(lstTvalues, false);
        }

        public override List<StSegment> BreakAtIntersections(IEnumerable<StLine> lines, double dCalculationErrorConstant)
        {
            List<double> lstTvalues = new List<double>();
            AddIntersectionsWith(lines, lstTvalues, dCalculationErrorConstant);
            return BreakAtTvalues(lstTvalues, false);
        }

        /// <summary>
        /// Splits this curve at each t in increasing order. Each split is made on the remaining
        /// right-hand piece, so the global t is mapped into its range. With 0.25 and 0.5, the first
        /// split is at 0.25 and the second at (0.5 - 0.25) / (1 - 0.25) = 1/3 of the rest. Unless
        /// bBreakAtEndPoints is true, 0 and 1 are ignored.
        /// </summary>
        public override List<StSegment> BreakAtTvalues(IEnumerable<double> lstTvalues, bool bBreakAtEndPoints = false)
        {
            List<StSegment> lstSegments = new List<StSegment>();
            double tStart = 0.0;
            double tEnd = 1.0;
            StBezier first = null;
            StBezier second = new StBezier(this);
            StBezier remaining = this;
            StRect rect;
            foreach (double tValue in lstTvalues.OrderBy(x => x))
            {
                if (bBreakAtEndPoints || tValue != 0.0 && tValue != 1.0)
                {
                    // tEnd stays 1, since the remaining piece always runs to the curve end. A
                    // repeated value gives tLocal = 0, for which SplitAt returns a null first
                    // half, so no empty piece is added.
                    double tLocal = (tValue - tStart) / (tEnd - tStart);
                    remaining.SplitAt(tLocal, out first, out second);
                    remaining = second;
                    tStart = tValue;
                    if (first != null)
                    {
                        // A box around all four points has zero width and height only when they
                        // all coincide; such a piece is a single point and is left out.
                        rect = new StRect(first.PntFirst, first.EndPoint);
                        rect.Union(first.ControlPoint2);
                        rect.Union(first.ControlPoint3);
                        if (rect.Width > 0.0 || rect.Height > 0.0)
                            lstSegments.Add(first);
                    }
                }
            }
            // Without any split, second is still a copy of this curve, which comes back whole.
            if (second != null)
            {
                rect = new StRect(second.PntFirst, second.EndPoint);
                rect.Union(second.ControlPoint2);
                rect.Union(second.ControlPoint3);
                if (rect.Width > 0.0 || rect.Height > 0.0)
                    lstSegments.Add(second);
            }
            return lstSegments;
        }

        /// <summary>
        /// The copy takes the four points and works out its own box.
        /// </summary>
        public override StSegment Copy()
        {
            return new StBezier(this);
        }

        /// <summary>
        /// A non-StBezier obj becomes null through as, and null never equals this instance.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj as StBezier == this;
        }

        public bool Equals(StBezier bezier)
        {
            return this == bezier;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Returns the crossing points with the line segment in the order the roots were found, not
        /// sorted by t.
        /// </summary>
        public List<StPoint> GetIntersections(StLine line, double dCalculationErrorConstant)
        {
            List<double> lstTvalues = new List<double>();
            CheckIntersectionWithAxisAlignedLine(line, lstTvalues, dCalculationErrorConstant);
            List<StPoint> lstPoints = new List<StPoint>();
            foreach (double tValue in lstTvalues)
                lstPoints.Add(GetPosition(tValue));
            return lstPoints;
        }

        /// <summary>
        /// Dispatches on the other segment's type; any type other than StLine or StBezier gives an
        /// empty list.
        /// </summary>
        public override List<double> GetIntersectionTvalues(StSegment segm, double dCalculationErrorConstant)
        {
            List<double> lstTvalues = new List<double>();
            if (segm is StLine)
                CheckIntersectionWithAxisAlignedLine(segm as StLine, lstTvalues, dCalculationErrorConstant);
            else if (segm is StBezier)
                AddIntersectionsWithBezier(segm as StBezier, lstTvalues, dCalculationErrorConstant);
            return lstTvalues;
        }

        /// <summary>
        /// At exactly 0 and 1 the stored end points come back unchanged. Other values use the
        /// Bernstein formula from EvaluateCubic for both coordinates.
        /// </summary>
        public override StPoint GetPosition(double t)
        {
            if (t == 0.0)
                return _controlPoint1;
            if (t == 1.0)
                return _endPoint;
            double mt = 1.0 - t;
            double mt2 = mt * mt;
            double t2 = t * t;
            double x = _controlPoint1.X * mt * mt2 + _controlPoint2.X * 3.0 * mt2 * t + _controlPoint3.X * 3.0 * mt * t2 + _endPoint.X * t2 * t;
            double y = _controlPoint1.Y * mt * mt2 + _controlPoint2.Y * 3.0 * mt2 * t + _controlPoint3.Y * 3.0 * mt * t2 + _endPoint.Y * t2 * t;
            return new StPoint(x, y);
        }

        /// <summary>
        /// True when the curve's box lies inside rect or the two meet.
        /// </summary>
        public bool HasBoundingBoxOverlapWith(StRect rect)
        {
            return rect.Contains(BoundingBox) || rect.IntersectsWith(BoundingBox);
        }

        /// <summary>
        /// With bSegmentsOnly false the line counts as infinite; otherwise only crossings on the
        /// segment are kept. Points come back in increasing t.
        /// </summary>
        public List<StPoint> Intersect(StLine line, bool bSegmentsOnly, double dCalculationErrorConstant)
        {
            List<double> lstTvalues = new List<double>();
            StLine lineToCheck = line;
            if (!bSegmentsOnly)
            {
                // The infinite line: the same two points, stretched across the bounding box.
                StVector direction = line.PntLast - line.PntFirst;
                // The half-length is the distance from the line start to the box center plus the
                // box diagonal, so both ends lie past the box. Example: a start at (0,0), a center
                // at (3,4) and a 6 by 8 box give 5 + 10 = 15 on each side of the start.
                direction *= ((BoundingBox.Center() - line.PntFirst).Length + new StVector(BoundingBox.Width, BoundingBox.Height).Length) / direction.Length;
                lineToCheck = new StLine(line.PntFirst - direction, line.PntFirst + direction);
            }
            CheckIntersectionWithAxisAlignedLine(lineToCheck, lstTvalues, dCalculationErrorConstant);
            lstTvalues.Sort();
            List<StPoint> lstPoints = GetSortedPositions(lstTvalues);
            if (!bSegmentsOnly)
                return lstPoints;
            // Keeps points no farther from the segment midpoint than half its length. For points
            // on or near the line this marks out the segment, and it drops crossings admitted
            // within tolerance just past an end.
            List<StPoint> lstOnSegment = new List<StPoint>();
            StVector halfVector = (line.PntLast - line.PntFirst) / 2.0;
            StPoint center = line.PntFirst + halfVector;
            double halfLength = halfVector.Length;
            foreach (StPoint point in lstPoints)
            {
                if ((point - center).Length <= halfLength)
                    lstOnSegment.Add(point);
            }
            return lstOnSegment;
        }

        /// <summary>
        /// Treats segm as a duplicate when it is a curve whose points each lie within dMargin of
        /// this curve's points, either in the same order or reversed; the reversed case is the same
        /// shape traced the other way.
        /// </summary>
        public override bool IsDouble(StSegment segm, double dMargin)
        {
            StBezier bez = segm as StBezier;
            if (bez == null)
                return false;
            if ((ControlPoint1 - bez.ControlPoint1).Length <= dMargin
                && (ControlPoint2 - bez.ControlPoint2).Length <= dMargin
                && (ControlPoint3 - bez.ControlPoint3).Length <= dMargin
                && (EndPoint - bez.EndPoint).Length <= dMargin)
                return true;
            return (ControlPoint1 - bez.EndPoint).Length <= dMargin
                && (ControlPoint2 - bez.ControlPoint3).Length <= dMargin
                && (ControlPoint3 - bez.ControlPoint2).Length <= dMargin
                && (EndPoint - bez.ControlPoint1).Length <= dMargin;
        }
    }
}
