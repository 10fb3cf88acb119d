/*
 * Groups one double and four int settings into a value type whose Equals compares all five fields
 * with exact equality. The == and != operators both route through that Equals, so the three
 * comparisons always agree.
 */
using System;

namespace LanmeTra {
	public struct SUIMGPROC_CANNYFILTERSETTINGS {

		public double dGaussBlurSigma;
		public int iEdgeDetRadius;
		public int iMedianRadius;
		public int iThresholdHigh;
		public int iTruncate;

		public override bool Equals(object obj) {
			if (!(obj is SUIMGPROC_CANNYFILTERSETTINGS)) {
				return false;
			} else {
				var g = (SUIMGPROC_CANNYFILTERSETTINGS)obj;

				// Doubles are compared exactly, so a sigma of 1.0 and one of 0.9999999 differ, and
				// a NaN sigma makes a value unequal even to itself.
				return iEdgeDetRadius == g.iEdgeDetRadius &&
					dGaussBlurSigma == g.dGaussBlurSigma &&
					iThresholdHigh == g.iThresholdHigh &&
					iMedianRadius == g.iMedianRadius &&
					iTruncate == g.iTruncate;
			}
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		public static bool operator ==(SUIMGPROC_CANNYFILTERSETTINGS st1, SUIMGPROC_CANNYFILTERSETTINGS st2) {
			return st1.Equals(st2);
		}

		public static bool operator !=(SUIMGPROC_CANNYFILTERSETTINGS st1, SUIMGPROC_CANNYFILTERSETTINGS st2) {
			return !st1.Equals(st2);
		}
	}
}
