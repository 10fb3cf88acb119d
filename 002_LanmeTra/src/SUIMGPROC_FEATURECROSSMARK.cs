/*
 * Bundles a center point, an integer width and two lines, named horizontal and vertical, into a
 * value type. Equality checks the center and width directly and compares each line after
 * converting both sides to StLine.
 */
using ElriNia;
using System;

namespace LanmeTra {
	public struct SUIMGPROC_FEATURECROSSMARK {
		public SUIMGPROC_DPOINT pntMarkCenter;
		public int iMarkWidth;
		public SUIMGPROC_DLINE lineHor;
		public SUIMGPROC_DLINE lineVer;

		/// <summary>
		/// The center goes through the point copy constructor while the lines are assigned
		/// directly; all of them are structs, so each ends up as a value copy.
		/// </summary>
		public SUIMGPROC_FEATURECROSSMARK(SUIMGPROC_DPOINT pntMarkCenter, int iMarkWidth, SUIMGPROC_DLINE lineHor, SUIMGPROC_DLINE lineVer) {
			this.pntMarkCenter = new SUIMGPROC_DPOINT(pntMarkCenter);
			this.iMarkWidth = iMarkWidth;
			this.lineHor = lineHor;
			this.lineVer = lineVer;
		}

		public SUIMGPROC_FEATURECROSSMARK(SUIMGPROC_FEATURECROSSMARK feature) {
			pntMarkCenter = feature.pntMarkCenter;
			lineHor = feature.lineHor;
			lineVer = feature.lineVer;
			iMarkWidth = feature.iMarkWidth;
		}

		public override bool Equals(object obj) {
			if (!(obj is SUIMGPROC_FEATURECROSSMARK)) {
				return false;
			} else {
				var g = (SUIMGPROC_FEATURECROSSMARK)obj;

				// Line equality is handed to StLine's == on freshly built StLine values, so a
				// change to ToStLine or to StLine's comparison changes when two marks count as
				// equal.
				return pntMarkCenter == g.pntMarkCenter && iMarkWidth == g.iMarkWidth &&
					lineHor.ToStLine() == g.lineHor.ToStLine() && lineVer.ToStLine() == g.lineVer.ToStLine();
			}
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		public static bool operator ==(SUIMGPROC_FEATURECROSSMARK st1, SUIMGPROC_FEATURECROSSMARK st2) {
			return st1.Equals(st2);
		}

		public static bool operator !=(SUIMGPROC_FEATURECROSSMARK st1, SUIMGPROC_FEATURECROSSMARK st2) {
			return !st1.Equals(st2);
		}
	}
}
