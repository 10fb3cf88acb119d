/*
 * Translates between relative-position enums and orientation, criterion and media-line enums with
 * switch statements. Each switch sends any value it does not list, such as an undefined cast
 * integer, to its last case, so no call throws. ToRelativePosition and ToMediaLineType map the
 * four sides one to one in opposite directions, while the first three methods go one way only.
 */
using ElriNia;

namespace LanmeTra {
	public static class SuCameraCtrlEnumsExtensions {

		/// <summary>
		/// This is a plain static method rather than an extension, so it is called through the
		/// class name. A value outside the four named sides gives BottomIsTop.
		/// </summary>
		public static SUIMGPROC_LINEORIENTATION AsOposLineOrientation(SuRelativePosition ePosition) {
			switch (ePosition) {
				case SuRelativePosition.Bottom:
					return SUIMGPROC_LINEORIENTATION.BottomIsBottom;
				case SuRelativePosition.Left:
					return SUIMGPROC_LINEORIENTATION.BottomIsLeft;
				case SuRelativePosition.Right:
					return SUIMGPROC_LINEORIENTATION.BottomIsRight;
				case SuRelativePosition.Top:
				default:
					return SUIMGPROC_LINEORIENTATION.BottomIsTop;
			}
		}

		/// <summary>
		/// Corner names carry over unchanged; anything other than the three listed corners yields
		/// TopRight.
		/// </summary>
		public static SUIMGPROC_CORNERORIENTATION AsCornerOrientation(SuRelativeCornerPosition ePosition) {
			switch (ePosition) {
				case SuRelativeCornerPosition.BottomLeft:
					return SUIMGPROC_CORNERORIENTATION.BottomLeft;
				case SuRelativeCornerPosition.BottomRight:
					return SUIMGPROC_CORNERORIENTATION.BottomRight;
				case SuRelativeCornerPosition.TopLeft:
					return SUIMGPROC_CORNERORIENTATION.TopLeft;
				case SuRelativeCornerPosition.TopRight:
				default:
					return SUIMGPROC_CORNERORIENTATION.TopRight;
			}
		}

		/// <summary>
		/// Each side maps to the matching extreme, for example Left to LeftMost; unlisted values
		/// give TopMost.
		/// </summary>
		public static SUIMGPROC_PIXELPOSITIONCRITERIUM AsMotionCriterium(SuRelativePosition ePosition) {
			switch (ePosition) {
				case SuRelativePosition.Bottom:
					return SUIMGPROC_PIXELPOSITIONCRITERIUM.BottomMost;
				case SuRelativePosition.Left:
					return SUIMGPROC_PIXELPOSITIONCRITERIUM.LeftMost;
				case SuRelativePosition.Right:
					return SUIMGPROC_PIXELPOSITIONCRITERIUM.RightMost;
				case SuRelativePosition.Top:
				default:
					return SUIMGPROC_PIXELPOSITIONCRITERIUM.TopMost;
			}
		}

		/// <summary>
		/// This extension method forms a round trip with ToMediaLineType below for the four sides,
		/// for example Left to Left and back. An unlisted media-line value becomes Right.
		/// </summary>
		public static SuRelativePosition ToRelativePosition(this SUIMGPROC_MEDIALINETYPE eLineType) {
			switch (eLineType) {
				case SUIMGPROC_MEDIALINETYPE.Bottom:
					return SuRelativePosition.Bottom;
				case SUIMGPROC_MEDIALINETYPE.Left:
					return SuRelativePosition.Left;
				case SUIMGPROC_MEDIALINETYPE.Top:
					return SuRelativePosition.Top;
				case SUIMGPROC_MEDIALINETYPE.Right:
				default:
					return SuRelativePosition.Right;
			}
		}
		public static SUIMGPROC_MEDIALINETYPE ToMediaLineType(this SuRelativePosition eRelativePosition) {
			switch (eRelativePosition) {
				case SuRelativePosition.Bottom:
					return SUIMGPROC_MEDIALINETYPE.Bottom;
				case SuRelativePosition.Left:
					return SUIMGPROC_MEDIALINETYPE.Left;
				case SuRelativePosition.Top:
					return SUIMGPROC_MEDIALINETYPE.Top;
				case SuRelativePosition.Right:
				default:
					return SUIMGPROC_MEDIALINETYPE.Right;
			}
		}
	}
}
