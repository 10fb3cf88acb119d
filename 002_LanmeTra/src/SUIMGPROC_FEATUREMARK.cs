/*
 * Pairs a center point with a double width as a value type. Equality needs the center to match
 * under the point's exact comparison and the width to match exactly, and the operators delegate to
 * Equals.
 */
using System;

namespace LanmeTra {
    public struct SUIMGPROC_FEATUREMARK {
        public SUIMGPROC_DPOINT pntMarkCenter;
        public double markWidth;

        public SUIMGPROC_FEATUREMARK(SUIMGPROC_DPOINT pntMarkCenter, double markWidth) {
            this.pntMarkCenter = new SUIMGPROC_DPOINT(pntMarkCenter);
            this.markWidth = markWidth;
        }

        /// <summary>
        /// Copies both fields from another mark; the copy equals its source under Equals unless a
        /// coordinate or the width is NaN.
        /// </summary>
        public SUIMGPROC_FEATUREMARK(SUIMGPROC_FEATUREMARK feature) {
            pntMarkCenter = feature.pntMarkCenter;
            markWidth = feature.markWidth;
        }

        public override bool Equals(object obj) {
            if (!(obj is SUIMGPROC_FEATUREMARK)) {
                return false;
            } else {
                var g = (SUIMGPROC_FEATUREMARK)obj;

                // Widths of 2.0 and 2.0000001 make two marks unequal even when their centers
                // match.
                return pntMarkCenter == g.pntMarkCenter && markWidth == g.markWidth;

            }
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        public static bool operator ==(SUIMGPROC_FEATUREMARK st1, SUIMGPROC_FEATUREMARK st2) {
            return st1.Equals(st2);
        }

        public static bool operator !=(SUIMGPROC_FEATUREMARK st1, SUIMGPROC_FEATUREMARK st2) {
            return !st1.Equals(st2);
        }
    }
}
