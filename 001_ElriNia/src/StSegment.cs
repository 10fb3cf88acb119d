/*
 * Defines the shared contract for parametric segments, where a t value of 0 is PntFirst and 1 is
 * PntLast, and adds two helpers that derived segments use to build intersection results. Derived
 * types find raw t values against rectangles, quadrangles, lines or other segments.
 * AddIntersectionsWithOverlapping handles two coincident segments: it matches endpoints within a
 * tolerance and probes small squares around any endpoints that did not match. CleanupTvalues then
 * clamps the t values, snaps values near the ends to 0 or 1, and drops values whose positions
 * coincide.
 */
using System;
using System.Collections.Generic;

namespace ElriNia
{
    /// <summary>
    /// The protected helpers below rely on GetPosition, the endpoints and
    /// AddIntersectionsWith(StRect) all using the same t parameterisation.
    /// </summary>
    public abstract class StSegment
    {
        protected abstract void AddIntersectionsWith(StRect rect, List<double> lstIntersectionTvalues,
            double dCalculationErrorConstant);

        protected abstract void AddIntersectionsWith(StQuadrangle q, List<double> lstIntersectionTvalues,
            double dCalculationErrorConstant);

        protected abstract void AddIntersectionsWith(IEnumerable<StLine> lines, List<double> lstIntersectionTvalues,
            double dCalculationErrorConstant);

        public abstract StRect BoundingBox { get; }
        public abstract StPoint PntFirst { get; set; }
        public abstract StPoint PntLast { get; set; }

        public abstract List<StSegment> BreakAtIntersections(StRect rect,
            double dCalculationErrorConstant);

        public abstract List<StSegment> BreakAtIntersections(StQuadrangle q,
            double dCalculationErrorConstant);

        public abstract List<StSegment> BreakAtIntersections(IEnumerable<StLine> lines,
            double dCalculationErrorConstant);

        public abstract List<StSegment> BreakAtTvalues(IEnumerable<double> lstTvalues,
            bool bBreakAtEndPoints = false);

        public abstract StSegment Copy();

        public abstract List<double> GetIntersectionTvalues(StSegment segm,
            double dCalculationErrorConstant);

        public abstract StPoint GetPosition(double t);

        public abstract bool IsDouble(StSegment segm, double dMargin);

        /// <summary>
        /// Clamps each t value into [0, 1] in place; a NaN passes through unchanged because both
        /// comparisons are false.
        /// </summary>
        private void ClampTvalues(List<double> values)
        {
            for (var i = 0; i < values.Count; i++)
                if (values[i] < 0.0)
                    values[i] = 0.0;
                else if (values[i] > 1.0) values[i] = 1.0;
        }

        protected void AddIntersectionsWithOverlapping(StSegment segm,
            List<double> lstIntersectionTvalues, double dCalculationErrorConstant)
        {
            var firstMatched = false;
            var lastMatched = false;
            // The list is cleared first, so any values the caller collected before this call are
            // discarded.
            lstIntersectionTvalues.Clear();
            if ((PntFirst - segm.PntFirst).Length <= dCalculationErrorConstant)
            {
                firstMatched = true;
                lstIntersectionTvalues.Add(0.0);
            }

            // A match with segm's last point still records t = 0, because the t value is measured
            // along this segment, not along segm.
            if ((PntFirst - segm.PntLast).Length <= dCalculationErrorConstant)
            {
                lastMatched = true;
                lstIntersectionTvalues.Add(0.0);
            }

            // Each flag tracks one endpoint of segm; once it is matched, this segment's PntLast is
            // not tested against it, so each endpoint of segm yields at most one value here.
            if (!firstMatched)
                if ((PntLast - segm.PntFirst).Length <= dCalculationErrorConstant)
                {
                    firstMatched = true;
                    lstIntersectionTvalues.Add(1.0);
                }

            if (!lastMatched)
                if ((PntLast - segm.PntLast).Length <= dCalculationErrorConstant)
                {
                    lastMatched = true;
                    lstIntersectionTvalues.Add(1.0);
                }

            // For each endpoint of segm not matched above (j = 0 for PntFirst, j = 1 for PntLast),
            // a square of side dCalculationErrorConstant is centred on it; e.g. tolerance 0.01
            // around (2, 3) gives a 0.01 by 0.01 square whose corner is at (1.995, 2.995).
            for (var j = 0; j < 2; j++)
                if (!((j == 0) & firstMatched) && !(j != 0 & lastMatched))
                {
                    var rectTvalues = new List<double>();
                    var halfError = dCalculationErrorConstant / 2.0;
                    var point = j == 0 ? segm.PntFirst : segm.PntLast;
                    var rect =
                        new StRect(point.X - halfError, point.Y - halfError, dCalculationErrorConstant,
                            dCalculationErrorConstant);
                    AddIntersectionsWith(rect, rectTvalues, dCalculationErrorConstant);
                    var average = 0.0;
                    for (var k = 0; k < rectTvalues.Count; k++)
                        average += rectTvalues[k];

                    // Averaging merges the several hits a tiny square may produce into one t
                    // value; with no hits this is 0/0, which is NaN and fails the test below.
                    average /= rectTvalues.Count;
                    if (average > 0.0)
                    {
                        lstIntersectionTvalues.Add(average);
                    }
                    else
                    {
                        // Otherwise the probe is reversed: if segm passes through the square
                        // around this segment's own endpoint j, that endpoint's t value (0 or 1)
                        // is recorded.
                        point = j == 0 ? PntFirst : PntLast;
                        rect = new StRect(point.X - halfError, point.Y - halfError, dCalculationErrorConstant,
                            dCalculationErrorConstant);
                        rectTvalues.Clear();
                        segm.AddIntersectionsWith(rect, rectTvalues,
                            dCalculationErrorConstant);
                        if (rectTvalues.Count > 0) lstIntersectionTvalues.Add(j);
                    }
                }
        }

        /// <summary>
        /// Normalises a raw t value list in place so that each distinct intersection point appears
        /// once.
        /// </summary>
        protected void CleanupTvalues(
            List<double> lstIntersectionTvalues, double dCalculationErrorConstant)
        {
            ClampTvalues(lstIntersectionTvalues);
            // Positions are computed after clamping but before snapping, and the duplicate test
            // below keeps using these stored positions.
            var positions = new StPoint[lstIntersectionTvalues.Count];
            for (var c = 0; c < lstIntersectionTvalues.Count; c++)
                positions[c] = GetPosition(lstIntersectionTvalues[c]);

            // A value whose point lies strictly closer than the tolerance to an endpoint is
            // snapped to exactly 0 or 1.
            for (var i = 0; i < lstIntersectionTvalues.Count; i++)
                if ((positions[i] - PntFirst).Length < dCalculationErrorConstant)
                    lstIntersectionTvalues[i] = 0.0;
                else if ((positions[i] - PntLast).Length < dCalculationErrorConstant)
                    lstIntersectionTvalues[i] = 1.0;
            // Deduplication needs a positive tolerance and at least two values; a zero, negative
            // or NaN tolerance returns here.
            if (!(dCalculationErrorConstant > 0.0) || lstIntersectionTvalues.Count < 2) return;
            var removed = new bool[lstIntersectionTvalues.Count];
            for (var m = 0; m < lstIntersectionTvalues.Count; m++)
                removed[m] = false;
            for (var n = 0; n < lstIntersectionTvalues.Count; n++)
                if (!removed[n])
                {
                    var point = positions[n];
                    for (var p = 0; p < lstIntersectionTvalues.Count; p++)
                        if (!removed[p] && n != p)
                        {
                            var otherPoint = positions[p];
                            if (!((point - otherPoint).Length <= dCalculationErrorConstant)) continue;
                            var tValue = lstIntersectionTvalues[n];
                            var otherTValue = lstIntersectionTvalues[p];
                            // When two surviving values sit within the tolerance, p is marked
                            // removed unless it is an exact 0 or 1 that n does not share, so
                            // endpoint values win; e.g. n = 0.4 and p = 0.0 both survive this
                            // step, and when n reaches the 0.0 entry, 0.4 is removed.
                            if (tValue != 0.0 && otherTValue == 0.0 || tValue != 1.0 && otherTValue == 1.0) continue;
                            removed[p] = true;
                        }
                }

            var toRemove = new List<double>();
            for (var t = 0; t < lstIntersectionTvalues.Count; t++)
                if (removed[t])
                    toRemove.Add(lstIntersectionTvalues[t]);
            // Marked entries are removed by value, and each List.Remove call deletes the first
            // entry equal to that value.
            foreach (var item in toRemove) lstIntersectionTvalues.Remove(item);
        }
    }
}
