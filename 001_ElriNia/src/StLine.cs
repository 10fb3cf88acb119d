/*
 * StLine is a straight segment between two points, and this code splits it, measures it and
 * intersects it with other shapes. Each split works through a parameter t. GetTvalueOf and
 * GetTvalue map a point to its distance from PntFirst divided by the length, and GetPosition maps
 * t back to a point. Intersect solves for the crossing of two lines with 2D cross products. The
 * rectangle, quadrangle and line-set overloads each turn their shape into edge lines, collect the
 * crossing points through GetIntersectionPoints, and then either cut the line with SplitAtPoints
 * or pass the t values to CleanupTvalues. Equality compares the two endpoints in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ElriNia {
    [Serializable]
    public partial class StLine : StSegment {
        /// <summary>
        /// The endpoints are also writable through PntFirst and PntLast, so the direction, length
        /// and every t value follow any later change to them.
        /// </summary>
        private StPoint pntFirst;
        private StPoint pntLast;

        public StLine(StPoint first, StPoint last) {
            pntFirst = first;
            pntLast = last;
        }

        /// <summary>
        /// StPoint is a value type (it is used as StPoint?), so the copy holds its own endpoint
        /// values and later setter calls on either line do not affect the other.
        /// </summary>
        public StLine(StLine line) : this(line.PntFirst, line.PntLast) { }

        /// <summary>
        /// Returns the pieces in order from PntFirst to PntLast. With two points the order comes
        /// from comparing their distances to PntFirst. With three or more points they are sorted by
        /// t value. For example, points at t 0.6, 0.2 and 0.9 give pieces from first to 0.2, 0.2 to
        /// 0.6, 0.6 to 0.9 and 0.9 to last. Pieces of zero length are then removed, such as the one
        /// produced when a point coincides with an endpoint.
        /// </summary>
        private List<StSegment> SplitAtPoints(List<StPoint> points, double dCalculationErrorConstant) {
            var segments = new List<StSegment>();
            if (points.Count == 0) {
                segments.Add(new StLine(this));
            } else if (points.Count == 1) {
                segments.Add(new StLine(PntFirst, points[0]));
                segments.Add(new StLine(points[0], PntLast));
            } else if (points.Count == 2) {
                double distFirst = (PntFirst-points[0]).Length;
                if (distFirst <= (PntFirst - points[1]).Length) {
                    segments.Add(new StLine(PntFirst, points[0]));
                    segments.Add(new StLine(points[0], points[1]));
                    segments.Add(new StLine(points[1], PntLast));
                } else {
                    segments.Add(new StLine(PntFirst, points[1]));
                    segments.Add(new StLine(points[1], points[0]));
                    segments.Add(new StLine(points[0], PntLast));
                }
            } else {
                var ordered = new List<Tuple<double, StPoint>>(points.Count);
                foreach (StPoint pnt in points) {
                    ordered.Add(new Tuple<double, StPoint>(GetTvalueOf(pnt), pnt));
                }

                StPoint start = PntFirst;
                foreach (Tuple<double, StPoint> entry in ordered.OrderBy((a) => { return a.Item1; })) {
                    StPoint end = entry.Item2;
                    segments.Add(new StLine(start, end));
                    start = end;
                }
                segments.Add(new StLine(start, PntLast));
            }

            // Zero-length pieces are collected first and removed afterwards, because removing them
            // from segments inside the loop that walks it would break the enumeration.
            var empty = new List<StSegment>();
            foreach (StSegment segm in segments) {
                if ((segm as StLine).Length <= 0) {
                    empty.Add(segm);
                }
            }

            foreach (StSegment segm in empty) {
                segments.Remove(segm);
            }
            return segments;
        }
        /// <summary>
        /// A t of exactly 0 or 1 yields a null piece on that side and a copy of the whole line on
        /// the other, so callers must check both outputs for null.
        /// </summary>
        private void SplitAt(double t, out StLine lineBefore, out StLine lineAfter) {
            if (t == 0) {
                lineBefore = null;
                lineAfter = new StLine(this);
                return;
            }
            if (t == 1) {
                lineBefore = new StLine(this);
                lineAfter = null;
                return;
            }

            StPoint pntSplit = GetPosition(t);
            lineBefore = new StLine(PntFirst, pntSplit);
            lineAfter = new StLine(pntSplit, PntLast);
        }
        /// <summary>
        /// Each edge is intersected as a finite segment with zero tolerance. A point is kept only
        /// if no exactly equal point is already listed, so a crossing at a shared corner of two
        /// edges is counted once.
        /// </summary>
        private List<StPoint> GetIntersectionPoints(StLine[] lines) {
            var points = new List<StPoint>();
            for (int i = 0; i < lines.Length; i++) {
                StPoint? pnt = Intersect(lines[i], true, 0);
                if (pnt.HasValue && !points.Contains(pnt.Value)) {
                    points.Add(pnt.Value);
                }
            }

            return points;
        }
        /// <summary>
        /// The ratio is unsigned, so a point on the line past PntLast gives a value above 1. For
        /// example, with first (0,0) and last (4,0), the point (1,0) gives 0.25 and the point (6,0)
        /// gives 1.5.
        /// </summary>
        private double GetTvalueOf(StPoint pnt) {
            return (pnt - pntFirst).Length / (pntLast - pntFirst).Length;
        }
        private double DistanceToClosestEnd(StPoint pnt) {
            return Math.Min((pntFirst - pnt).Length, (pntLast - pnt).Length);
        }
        /// <summary>
        /// Each t is clamped into [0, 1] before it is added, and the shared list is cleaned up
        /// after every addition rather than once at the end.
        /// </summary>
        protected override void AddIntersectionsWith(StRect rect, List<double> lstIntersectionTvalues, double dCalculationErrorConstant) {
            foreach (StPoint pnt in GetIntersections(rect)) {
                double t = GetTvalueOf(pnt);
                if (t < 0) {
                    t = 0;
                }

                if (t > 1) {
                    t = 1;
                }

                lstIntersectionTvalues.Add(t);
                CleanupTvalues(lstIntersectionTvalues, dCalculationErrorConstant);
            }
        }
        protected override void AddIntersectionsWith(StQuadrangle q, List<double> lstIntersectionTvalues, double dCalculationErrorConstant) {
            foreach (StPoint pnt in GetIntersections(q)) {
                double t = GetTvalueOf(pnt);
                if (t < 0) {
                    t = 0;
                }

                if (t > 1) {
                    t = 1;
                }

                lstIntersectionTvalues.Add(t);
                CleanupTvalues(lstIntersectionTvalues, dCalculationErrorConstant);
            }
        }
        protected override void AddIntersectionsWith(IEnumerable<StLine> lines, List<double> lstIntersectionTvalues, double dCalculationErrorConstant) {
            foreach (StPoint pnt in GetIntersectionPoints(lines.ToArray())) {
                double t = GetTvalueOf(pnt);
                if (t < 0) {
                    t = 0;
                }

                if (t > 1) {
                    t = 1;
                }

                lstIntersectionTvalues.Add(t);
                CleanupTvalues(lstIntersectionTvalues, dCalculationErrorConstant);
            }
        }
        public static bool operator !=(StLine line1, StLine line2) {
            return !(line1 == line2);
        }
        /// <summary>
        /// Endpoints must match in the same order, so a line and its reverse are not equal. Two
        /// null references are equal, and a null compared with a line is not.
        /// </summary>
        public static bool operator ==(StLine line1, StLine line2) {
            if ((object)line1 != null && (object)line2 != null) {
                return line1.PntFirst == line2.PntFirst ? line1.PntLast == line2.PntLast : false;
            }

            return ((object)line1 == null) == ((object)line2 == null);
        }
        public override List<StSegment> BreakAtIntersections(StQuadrangle q, double dCalculationErrorConstant) {
            return SplitAtPoints(GetIntersections(q), dCalculationErrorConstant);
        }
        public override List<StSegment> BreakAtIntersections(StRect rect, double dCalculationErrorConstant) {
            return SplitAtPoints(GetIntersections(rect), dCalculationErrorConstant);
        }
        public override List<StSegment> BreakAtIntersections(IEnumerable<StLine> lines, double dCalculationErrorConstant) {
            return SplitAtPoints(GetIntersectionPoints(lines.ToArray()), dCalculationErrorConstant);
        }
        /// <summary>
        /// The t values are sorted and refer to the original line, but each split acts on the
        /// remaining tail, so each t is rescaled as (t - dTlast) / (1 - dTlast). For example, with
        /// t values 0.25 and 0.5, the second split uses (0.5 - 0.25) / 0.75 = 1/3 of the remainder,
        /// which lands at the original 0.5. Endpoint values are skipped unless bBreakAtEndPoints is
        /// set.
        /// </summary>
        public override List<StSegment> BreakAtTvalues(IEnumerable<double> lstTvalues, bool bBreakAtEndPoints = false) {
            List<StSegment> lstSplit = new List<StSegment>();
            double dTlast = 0;
            double dTnext = 1;
            StLine lineO = null;
            StLine lineN = new StLine(this);
            StLine line = this;
            foreach (double tone in lstTvalues.OrderBy((a) => { return a; })) {
                if (!bBreakAtEndPoints && (tone == 0 || tone == 1)) {
                    continue;
                }

                double tonenew = (tone - dTlast) / (dTnext - dTlast);
                line.SplitAt(tonenew, out lineO, out lineN);
                line = lineN;
                dTlast = tone;
                // A piece is kept only if its bounding box has some width or height, so degenerate
                // pieces from repeated or near-equal t values are dropped.
                if (lineO != null) {
                    var lbb = new StRect(lineO.PntFirst, lineO.PntLast);
                    if (lbb.Width > 0 || lbb.Height > 0) {
                        lstSplit.Add(lineO);
                    }
                }
            }

            // The final remainder is added only after the loop. If no t value was used, lineN is
            // still a copy of this line, so the whole line comes back as one piece.
            if (lineN != null) {
                var lbb = new StRect(lineN.PntFirst, lineN.PntLast);
                if (lbb.Width > 0 || lbb.Height > 0) {
                    lstSplit.Add(lineN);
                }
            }

            return lstSplit;
        }
        public override StSegment Copy() {
            return new StLine(this);
        }
        /// <summary>
        /// Drops a perpendicular from pnt onto this line, using the same intersection rules as
        /// Intersect. When no foot is found, the result is -1 if the current line is unbounded.
        /// Otherwise it falls back to the nearer endpoint, which covers a foot lying outside the
        /// segment.
        /// </summary>
        public double DistanceTo(StPoint pnt, bool bCurrentLineSegmentOnly, bool bSpecifiedLineSegmentOnly) {
            StVector perpendicular = (pntLast - pntFirst).GetPerpendicular();
            var line = new StLine(pnt, pnt + perpendicular);
            StPoint? pnt_inter = Intersect(line, bCurrentLineSegmentOnly, bSpecifiedLineSegmentOnly, 0);
            if (!pnt_inter.HasValue) {
                if (!bCurrentLineSegmentOnly) {
                    return -1;
                }

                return Math.Min((pnt - pntFirst).Length, (pnt - pntLast).Length);
            }

            return (pnt - pnt_inter.Value).Length;
        }

        /// <summary>
        /// Any object that is not an StLine becomes null here and compares unequal to this
        /// instance.
        /// </summary>
        public override bool Equals(object obj) {
            return (obj as StLine) == this;
        }
        public bool Equals(StLine line) {
            return this == line;
        }
        /// <summary>
        /// The helper line through pntPos is unbounded, and only this segment is bounded. The foot
        /// is therefore returned whenever it lies on the segment; otherwise the nearer endpoint is
        /// returned, with ties going to pntLast.
        /// </summary>
        public StPoint GetClosestPosition(StPoint pntPos) {
            StVector perpendicular = (pntLast - pntFirst).GetPerpendicular();
            var line = new StLine(pntPos, pntPos + perpendicular);
            StPoint? pnt_inter = Intersect(line, true, false, 0);
            if (pnt_inter.HasValue) {
                return pnt_inter.Value;
            }

            if ((pntPos - pntFirst).Length < (pntPos - pntLast).Length) {
                return pntFirst;
            }

            return pntLast;
        }
        public StVector GetDirection() {
            return pntLast - pntFirst;
        }
        public override int GetHashCode() {
            return base.GetHashCode();
        }
        /// <summary>
        /// Returns the part of this line inside rect. Two edge crossings give the chord between
        /// them. One crossing is joined to whichever endpoint rect contains, with PntFirst checked
        /// first. No crossings with both ends inside gives the whole line. Any other case returns
        /// null.
        /// </summary>
        public StLine GetInsideLine(StRect rect) {
            List<StPoint> pnts_inters = GetIntersections(rect);
            if (pnts_inters.Count == 2) {
                return new StLine(pnts_inters[0], pnts_inters[1]);
            }

            if (pnts_inters.Count == 1) {
                if (rect.Contains(PntFirst)) {
                    return new StLine(pnts_inters[0], PntFirst);
                }

                if (rect.Contains(PntLast)) {
                    return new StLine(pnts_inters[0], PntLast);
                }
            } else if (pnts_inters.Count == 0 && rect.Contains(PntFirst) && rect.Contains(PntLast)) {
                return new StLine(PntFirst, PntLast);
            }

            return null;
        }
        public List<StPoint> GetIntersections(StQuadrangle q) {
            return GetIntersectionPoints(new StLine[4] { q.TopLine, q.BottomLine, q.LeftLine, q.RightLine });
        }
        /// <summary>
        /// The four edges are built from the rectangle's corners, and their order here does not
        /// affect which points are found.
        /// </summary>
        public List<StPoint> GetIntersections(StRect rect) {
            var line = new StLine(rect.TopLeft, rect.TopRight);
            var line2 = new StLine(rect.TopLeft, rect.BottomLeft);
            var line3 = new StLine(rect.TopRight, rect.BottomRight);
            var line4 = new StLine(rect.BottomLeft, rect.BottomRight);
            return GetIntersectionPoints(new StLine[4] { line, line2, line3, line4 });
        }
        /// <summary>
        /// The bounding box test within the tolerance is a quick rejection before any exact work.
        /// Another line is intersected directly with the tolerance applied. A Bezier computes the
        /// crossings from its side, and any other segment type produces no t values.
        /// </summary>
        public override List<double> GetIntersectionTvalues(StSegment segm, double dCalculationErrorConstant) {
            var lstTs = new List<double>();
            if (!segm.BoundingBox.IntersectsWith(BoundingBox, dCalculationErrorConstant)) {
                return lstTs;
            }

            var list = new List<StPoint>();
            if (segm as StLine != null) {
                StPoint? pntInt = Intersect(segm as StLine, true, dCalculationErrorConstant);
                // Both operands test the same HasValue flag, so this is a single null check.
                if (pntInt.HasValue && pntInt.HasValue) {
                    list.Add(pntInt.Value);
                }
            } else if ((segm as StBezier) != null) {
                list = (segm as StBezier).GetIntersections(this, dCalculationErrorConstant);
            }

            foreach (StPoint pnt in list) {
                lstTs.Add(GetTvalueOf(pnt));
            }

            CleanupTvalues(lstTs, dCalculationErrorConstant);
            return lstTs;
        }
        /// <summary>
        /// Points within the tolerance of an end snap exactly to 0 or 1. PntFirst is tested first,
        /// so on a line shorter than the tolerance a point near both ends gives 0.
        /// </summary>
        public double GetTvalue(StPoint pnt, double dCalculationErrorConstant) {
            StVector stVector = pnt - pntFirst;
            if (stVector.Length < dCalculationErrorConstant) {
                return 0;
            }

            stVector = pnt - pntLast;
            if (stVector.Length < dCalculationErrorConstant) {
                return 1;
            }

            double length = (pnt - pntFirst).Length;
            stVector = pntLast - pntFirst;
            return length / stVector.Length;
        }
        public StPoint GetPointFurthestFrom(StPoint pnt) {
            if ((PntFirst - pnt).Length > (PntLast - pnt).Length) {
                return PntFirst;
            }

            return PntLast;
        }
        /// <summary>
        /// Exact 0 and 1 return the stored endpoints, which avoids rounding error from normalising
        /// and rescaling.
        /// </summary>
        public override StPoint GetPosition(double t) {
            if (t == 0) {
                return pntFirst;
            }

            if (t == 1) {
                return pntLast;
            }

            StVector stVector = pntLast - pntFirst;
            double length = stVector.Length;
            stVector.Normalize();
            stVector *= length * t;
            return pntFirst + stVector;
        }
        public bool HasBoundingBoxOverlapWith(StRect rect) {
            StRect boundingBox = BoundingBox;
            return rect.Contains(boundingBox) || rect.IntersectsWith(boundingBox);
        }
        public StPoint? Intersect(StLine line, bool bSegmentsOnly, double dCalculationErrorConstant = 0) {
            return Intersect(line, bSegmentsOnly, bSegmentsOnly, dCalculationErrorConstant);
        }
        public StPoint? Intersect(StLine line, bool bCurrentLineSegmentOnly, bool bSpecifiedLineSegmentOnly, double dCalculationErrorConstant = 0) {
            // Get the segments' parameters.
            var self_dir = PntLast - PntFirst;
            var seg_dir = line.PntLast - line.PntFirst;

            // Solve the equation PntFirst + k1 * self_dir = line.PntFirst + k2 * seg_dir.
            var outer_product = StVector.CrossProduct(self_dir, seg_dir);
            // A zero cross product means the lines are parallel or collinear, and then no single
            // crossing point exists. Zero-length directions are rejected because they are later
            // used as divisors.
            if (outer_product == 0 || self_dir.LengthSquared == 0 || seg_dir.LengthSquared == 0) {
                return null;
            }

            // The tolerance is a distance, so dividing it by the length converts it into parameter
            // units. For example, with length 10 and a constant of 0.5 the accepted range is
            // [-0.05, 1.05].
            double minimum_k = -dCalculationErrorConstant / (self_dir.Length);
            double maximum_k = 1 + dCalculationErrorConstant / (self_dir.Length);
            var pos_diff = line.PntFirst - PntFirst;
            // k1 is the parameter along this line, found by Cramer's rule on the 2D system; k2
            // below is the parameter along the given line.
            double k1 = StVector.CrossProduct(pos_diff, seg_dir) / outer_product;
            if (bCurrentLineSegmentOnly && (k1 < minimum_k || k1 > maximum_k)) {
                return null;
            }
            minimum_k = -dCalculationErrorConstant / (seg_dir.Length);
            maximum_k = 1 + dCalculationErrorConstant / (seg_dir.Length);
            double k2 = StVector.CrossProduct(pos_diff, self_dir) / outer_product;
            if (bSpecifiedLineSegmentOnly && (k2 < minimum_k || k2 > maximum_k)) {
                return null;
            }
            // The point is computed from this line's parameter only, so it lies on this line even
            // when k2 falls slightly outside the other segment's range within the tolerance.
            return PntFirst + k1 * self_dir;
        }
        public bool IntersectsWith(StRect rect) {
            return HasBoundingBoxOverlapWith(rect);
        }
        /// <summary>
        /// Two lines count as doubles when their endpoints match within dMargin, either in the same
        /// order or reversed. If only the first pair matches in the same order, the reversed test
        /// still runs.
        /// </summary>
        public override bool IsDouble(StSegment segm, double dMargin) {
            StLine stLine = segm as StLine;
            if (stLine == null) {
                return false;
            }

            StVector stVector = PntFirst - stLine.PntFirst;
            if (stVector.Length <= dMargin) {
                stVector = PntLast - stLine.PntLast;
                if (stVector.Length <= dMargin) {
                    return true;
                }
            }

            stVector = PntLast - stLine.PntFirst;
            if (!(stVector.Length <= dMargin)) {
                return false;
            }

            stVector = PntFirst - stLine.PntLast;
            return stVector.Length <= dMargin;
        }
        /// <summary>
        /// Each end of the given line must lie within dMargin of either end of this line. The check
        /// never looks at which end it matched.
        /// </summary>
        public bool IsSameLine(StLine line, double dMargin) {
            return DistanceToClosestEnd(line.PntFirst) <= dMargin && DistanceToClosestEnd(line.PntLast) <= dMargin;
        }
        /// <summary>
        /// The side is the sign of the 2D cross product of the direction and the vector to pnt. A
        /// point exactly on the line gives zero and so returns false.
        /// </summary>
        public bool PointIsAtLeftSide(StPoint pnt) {
            StVector v = PntLast - PntFirst;
            StVector self_to_pnt = pnt - PntFirst;
            return StVector.CrossProduct(v, self_to_pnt) > 0;
        }

        /// <summary>
        /// A new rectangle is built from the two endpoints on every access, so it always reflects
        /// the current endpoints.
        /// </summary>
        public override StRect BoundingBox {
            get => new StRect(PntFirst, PntLast);
        }

        public double Length {
            get => (PntLast - PntFirst).Length;
        }

        public override StPoint PntFirst {
            get => pntFirst;
            set => pntFirst = value;
        }

        public override StPoint PntLast {
            get => pntLast;
            set => pntLast = value;
        }
        
        public StPoint PntMid {
            get {
                var v = (pntLast - pntFirst);
                v /= 2;
                return pntFirst + v;
            }
        }

        public StPoint PntOneFourth {
            get {
                var v = (pntLast - pntFirst);
                v /= 4;
                return pntFirst + v;
            }
        }

        /// <summary>
        /// Scaling the direction by 0.75 from pntFirst gives the point at t = 0.75, matching
        /// GetPosition(0.75) up to rounding.
        /// </summary>
        public StPoint PntThreeFourth {
            get {
                var v = (pntLast - pntFirst);
                v *= 0.75;
                return pntFirst + v;
            }
        }
    }
}
