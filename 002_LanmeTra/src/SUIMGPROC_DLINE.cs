/*
 * Holds two points and turns them into an StLine by converting each one, pnt1 first.
 */
using ElriNia;

namespace LanmeTra {
	public struct SUIMGPROC_DLINE {
		public SUIMGPROC_DPOINT pnt1;
		public SUIMGPROC_DPOINT pnt2;

		public StLine ToStLine() {
			return new StLine(pnt1.ToGeometryPoint(), pnt2.ToGeometryPoint());
		}
	}
}
