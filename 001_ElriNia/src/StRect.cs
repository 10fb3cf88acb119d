/*
 * Represents an axis-aligned rectangle in doubles, stored as a left/top corner plus a width and
 * height, with Y growing downward so that Top is Y and Bottom is Y plus Height. A special Empty
 * value, marked by a negative width, stands for "no rectangle": its Right and Bottom read as
 * negative infinity, every Contains and IntersectsWith test on it returns false, and Union treats
 * it as the identity. The Height, Width, Location, X and Y setters and the instance Offset and
 * Inflate methods throw on it. The static helpers Inflate, Intersect, Offset and Union work on a
 * by-value copy and return it, while the instance methods of the same names change this value in
 * place. Corner points and edge lines are built from the four edge properties, so they follow the
 * same empty rules.
 */
using System;
using System.Collections.Generic;

namespace ElriNia

	//-----------------------------------------------------------------------------
{
	[Serializable]
	public struct StRect {
		/// <summary>
		/// Code that writes these four fields directly skips the checks in the public setters.
		/// default(StRect) leaves them all zero, which gives a zero-sized rectangle at the origin
		/// rather than Empty.
		/// </summary>
		internal double RectHeight;

		internal double RectWidth;

		internal double RectX;

		internal double RectY;

		/// <summary>
		/// Built once, so that Empty and every reset to empty share the same sentinel values.
		/// </summary>
		private static readonly StRect EmptyRect = CreateEmptyRect();

		//-----------------------------------------------------------------------------
		public static StRect Empty {
		get { return EmptyRect; }}

		//-----------------------------------------------------------------------------
		public double Bottom {
		// An empty rectangle returns negative infinity instead of adding its fields, because
		// positive infinity plus negative infinity would give NaN.
		get { if (IsEmpty) { return double.NegativeInfinity; } return RectY + RectHeight; }}

		//-----------------------------------------------------------------------------
		public StPoint BottomLeft {
		get { return new StPoint(Left, Bottom); }}

		//-----------------------------------------------------------------------------
		public StLine BottomLine {
		get { return new StLine(BottomLeft, BottomRight); }}

		//-----------------------------------------------------------------------------
		public StPoint BottomRight {
		get { return new StPoint(Right, Bottom); }}

		//-----------------------------------------------------------------------------
		public double Height {
			get { return RectHeight; }
			set {
				// An empty rectangle cannot become a real one by setting its height. Negative
				// heights are rejected, so a non-empty rectangle keeps a non-negative height.
				if (IsEmpty) { throw new InvalidOperationException(); }

				if (value < 0) { throw new ArgumentException(); }else { RectHeight = value; }
			}
		}

		//-----------------------------------------------------------------------------
		public bool IsEmpty {
		// Only the sign of the width is tested, so a rectangle counts as empty exactly when its
		// width is negative, as in the sentinel whose width is negative infinity.
		get { return RectWidth < 0; }}

		//-----------------------------------------------------------------------------
		public double Left {
		get { return RectX; }}

		//-----------------------------------------------------------------------------
		public StLine LeftLine {
		get { return new StLine(TopLeft, BottomLeft); }}

		//-----------------------------------------------------------------------------
		public StPoint Location {
			get { return new StPoint(RectX, RectY); }
			set {
				if (IsEmpty) { throw new InvalidOperationException(); }

				RectX = value.XCoord;
				RectY = value.YCoord;
			}
		}

		//-----------------------------------------------------------------------------
		public double Right {
		get { if (IsEmpty) { return double.NegativeInfinity; } return RectX + RectWidth; }}

		//-----------------------------------------------------------------------------
		public StLine RightLine {
		get { return new StLine(TopRight, BottomRight); }}

		//-----------------------------------------------------------------------------
		public StSize Size {
			// An empty rectangle reports StSize.Empty rather than its raw negative-infinity size.
			get { if (IsEmpty) { return StSize.Empty; } return new StSize(RectWidth, RectHeight); }
			set {
				// Assigning an empty size turns this rectangle into Empty. Assigning a real size
				// to an already empty rectangle throws, because there is no location to keep.
				if (value.IsEmpty) { this = EmptyRect; return; }

				if (IsEmpty) { throw new InvalidOperationException(); }

				RectWidth = value.WidthValue;
				RectHeight = value.HeightValue;
			}
		}

		//-----------------------------------------------------------------------------
		public double Top {
		get { return RectY; }}

		//-----------------------------------------------------------------------------
		public StPoint TopLeft {
		get { return new StPoint(Left, Top); }}

		//-----------------------------------------------------------------------------
		public StLine TopLine {
		get { return new StLine(TopLeft, TopRight); }}

		//-----------------------------------------------------------------------------
		public StPoint TopRight {
		get { return new StPoint(Right, Top); }}

		//-----------------------------------------------------------------------------
		public double Width {
			get { return RectWidth; }
			set {
				if (IsEmpty) { throw new InvalidOperationException(); }

				if (value < 0) { throw new ArgumentException(); }else { RectWidth = value; }
			}
		}

		//-----------------------------------------------------------------------------
		public double X {
			get { return RectX; }
			set {
				if (IsEmpty) { throw new InvalidOperationException(); }

				RectX = value;
			}
		}

		//-----------------------------------------------------------------------------
		public double Y {
			get { return RectY; }
			set {
				if (IsEmpty) { throw new InvalidOperationException(); }

				RectY = value;
			}
		}

		//-----------------------------------------------------------------------------
		private static StRect CreateEmptyRect() {
			// The position is positive infinity and the size negative infinity; the negative width
			// is what IsEmpty checks.
			StRect returnVal;
			returnVal.RectY = double.PositiveInfinity;
			returnVal.RectX = double.PositiveInfinity;
			returnVal.RectWidth = double.NegativeInfinity;
			returnVal.RectHeight = double.NegativeInfinity;
			return returnVal;
		}

		//-----------------------------------------------------------------------------
		public static StRect Create(StPoint pntCenter, double dHalfWidth, double dHalfHeight) {
			// The center minus the half extents gives the top-left corner, and the size is twice
			// each half. Example: center (5,5) with halves 2 and 1 gives X=3, Y=4, Width=4,
			// Height=2.
			return new StRect(pntCenter - new StVector(dHalfWidth, dHalfHeight), new StSize(2 * dHalfWidth, 2 * dHalfHeight));
		}

		//-----------------------------------------------------------------------------
		public static StRect Create(IEnumerable<StPoint> lstPointsToContain) {
			// Starting from MaxValue and MinValue lets the first point set all four bounds. The
			// result is the box between the two extreme corners. Example: points (1,5) and (3,2)
			// give X=1, Y=2, Width=2, Height=3.
			var dMinX = double.MaxValue;
			var dMinY = double.MaxValue;
			var dMaxX = double.MinValue;
			var dMaxY = double.MinValue;

			foreach (var pntToContain in lstPointsToContain) {
				if (pntToContain.X < dMinX) { dMinX = pntToContain.X; }

				if (pntToContain.X > dMaxX) { dMaxX = pntToContain.X; }

				if (pntToContain.Y < dMinY) { dMinY = pntToContain.Y; }

				if (pntToContain.Y > dMaxY) { dMaxY = pntToContain.Y; }
			}

			return new StRect(new StPoint(dMinX, dMinY), new StPoint(dMaxX, dMaxY));
		}

		//-----------------------------------------------------------------------------
		private bool ContainsInternal(double x, double y) {
			// All four edges count as inside. The test x - RectWidth <= RectX is the same as x <=
			// Right. Example: for (0,0,10,4) the corner point (10,4) is contained.
			return x >= RectX && x - RectWidth <= RectX && y >= RectY && y - RectHeight <= RectY;
		}

		//-----------------------------------------------------------------------------
		internal static StRect Transformed(StRect rect, Matrix matrix) {
			// rect is a by-value copy, so the matrix changes only that copy through the ref, and
			// the caller's rectangle stays as it was.
			RectOps.Transform(ref rect, ref matrix);
			return rect;
		}

		//-----------------------------------------------------------------------------
		internal void Transform(Matrix matrix) { RectOps.Transform(ref this, ref matrix); }
		//-----------------------------------------------------------------------------
		public StRect(StPoint location, StSize size) {
			// An empty size yields the Empty sentinel rather than copying negative sizes into the
			// fields.
			if (size.IsEmpty) {
				this = EmptyRect;
				return;
			}

			RectWidth = size.WidthValue;
			RectHeight = size.HeightValue;
			RectX = location.XCoord;
			RectY = location.YCoord;
		}

		//-----------------------------------------------------------------------------
		public StRect(double x, double y, double width, double height) {
			// Negative sizes throw, so this constructor never produces Empty.
			if (width < 0 || height < 0) { throw new ArgumentException(); }

			RectX = x;
			RectY = y;
			RectWidth = width;
			RectHeight = height;
		}

		//-----------------------------------------------------------------------------
		public StRect(StPoint point1, StPoint point2) {
			// The corners may be given in any order: the minimums give the top-left and the spans
			// give the size. Example: (4,1) and (2,3) give X=2, Y=1, Width=2, Height=2. Equal
			// points give a zero-sized rectangle, which the point overloads of Union rely on.
			RectX = Math.Min(point1.XCoord, point2.XCoord);
			RectY = Math.Min(point1.YCoord, point2.YCoord);
			RectWidth = Math.Max(Math.Max(point1.XCoord, point2.XCoord) - RectX, 0);
			RectHeight = Math.Max(Math.Max(point1.YCoord, point2.YCoord) - RectY, 0);
		}

		//-----------------------------------------------------------------------------
		public StRect(StPoint point, StVector vector) : this(point, point + vector) { }
		//-----------------------------------------------------------------------------
		public StRect(StSize size) {
			// A non-empty size is placed at the origin.
			if (size.IsEmpty) { this = EmptyRect; } else {
				RectY = 0;
				RectX = 0;
				RectWidth = size.Width;
				RectHeight = size.Height;
			}
		}

		//-----------------------------------------------------------------------------
		public bool Contains(StRect rect, double dError) {
			// This rectangle is treated as grown by dError on every side before the containment
			// test. Example: this (0,0,10,10), rect (-0.5,0,10.5,10), dError 1 gives -1 <= -0.5
			// and 11 >= 10, so it returns true.
			if (IsEmpty || rect.IsEmpty) { return false; }

			if (X - dError > rect.X || Y - dError > rect.Y) { return false; }

			if (X + Width + dError < rect.X + rect.Width) { return false; }

			return Y + Height + dError >= rect.Y + rect.Height;
		}

		//-----------------------------------------------------------------------------
		public bool Contains(StPoint point) {
			return Contains(point.XCoord, point.YCoord);
		}

		//-----------------------------------------------------------------------------
		public bool Contains(double x, double y) {
			if (IsEmpty) { return false; }

			return ContainsInternal(x, y);
		}

		//-----------------------------------------------------------------------------
		public bool Contains(StRect rect) {
			// All four edges are inclusive, so a rectangle contains itself. An empty rectangle on
			// either side always gives false.
			if (IsEmpty || rect.IsEmpty) { return false; }

			if (RectX > rect.RectX) { return false; }

			if (RectY > rect.RectY) { return false; }

			if (RectX + RectWidth < rect.RectX + rect.RectWidth) { return false; }

			return RectY + RectHeight >= rect.RectY + rect.RectHeight;
		}

		//-----------------------------------------------------------------------------
		public StRect CreateRectWithSameCenter(double dWidth, double dHeight) {
			// The sizes are halved because Create takes half extents. Example: center (5,5), width
			// 4, height 2 gives (3,4,4,2).
			return Create(Center(), dWidth / 2.0, dHeight / 2.0);
		}

		//-----------------------------------------------------------------------------
		public StRect CreateRectWithSameCenter(double dSize) {
			return CreateRectWithSameCenter(dSize, dSize);
		}

		//-----------------------------------------------------------------------------
		public override bool Equals(object o) {
			if (o == null || !(o is StRect)) { return false; }

			return Equals(this, (StRect)o);
		}

		//-----------------------------------------------------------------------------
		public bool Equals(StRect value) {
			return Equals(this, value);
		}

		//-----------------------------------------------------------------------------
		public static bool Equals(StRect rect1, StRect rect2) {
			// Any two empty rectangles are equal whatever their stored fields. double.Equals
			// counts NaN as equal to NaN, whereas operator == uses double == on the same four
			// values, so NaN fields make == false while Equals returns true.
			var returnVal = default(bool);

			if (rect1.IsEmpty) { returnVal = rect2.IsEmpty; } else {
				returnVal = rect1.X.Equals(rect2.X);
				returnVal = returnVal && rect1.Y.Equals(rect2.Y);
				returnVal = returnVal && rect1.Width.Equals(rect2.Width);
				returnVal = returnVal && rect1.Height.Equals(rect2.Height);
			}

			return returnVal;
		}

		//-----------------------------------------------------------------------------
		public static StRect Inflate(StRect rect, StSize size) {
			// rect is a copy, so the caller's value is unchanged. Like the instance method, this
			// throws on an empty rectangle.
			rect.Inflate(size.WidthValue, size.HeightValue);
			return rect;
		}

		//-----------------------------------------------------------------------------
		public static StRect Inflate(StRect rect, double width, double height) {
			rect.Inflate(width, height);
			return rect;
		}

		//-----------------------------------------------------------------------------
		public static StRect Intersect(StRect rect1, StRect rect2) {
			// The first argument is a copy that receives the intersection; neither caller value
			// changes.
			rect1.Intersect(rect2);
			return rect1;
		}

		//-----------------------------------------------------------------------------
		public static StRect Offset(StRect rect, StVector offsetVector) {
			rect.Offset(offsetVector.X, offsetVector.Y);
			return rect;
		}

		//-----------------------------------------------------------------------------
		public static StRect Offset(StRect rect, double offsetX, double offsetY) {
			rect.Offset(offsetX, offsetY);
			return rect;
		}

		//-----------------------------------------------------------------------------
		public static bool operator !=(StRect rect1, StRect rect2) {
			return !(rect1 == rect2);
		}

		//-----------------------------------------------------------------------------
		public static bool operator ==(StRect rect1, StRect rect2) {
			// The two Empty sentinels compare equal here because their matching infinities compare
			// equal.
			return rect1.X == rect2.X && rect1.Y == rect2.Y && rect1.Width == rect2.Width && rect1.Height == rect2.Height;
		}

		//-----------------------------------------------------------------------------
		public static StRect Union(StRect rect1, StRect rect2) {
			rect1.Union(rect2);
			return rect1;
		}

		//-----------------------------------------------------------------------------
		public static StRect Union(StRect rect, StPoint point) {
			// The point becomes a zero-sized rectangle, so the result grows just enough to take in
			// the point.
			rect.Union(new StRect(point, point));
			return rect;
		}

		//-----------------------------------------------------------------------------
		public double GetArea() {
			return Width * Height;
		}

		//-----------------------------------------------------------------------------
		public StRect GetBottomHalf() {
			// Y grows downward, so the lower half starts at Y + Height/2. Example: (0,0,10,4)
			// gives (0,2,10,2). On Empty the four-value constructor throws ArgumentException,
			// because the halved height is negative.
			return new StRect(X, Y + Height / 2, Width, Height / 2);
		}

		//-----------------------------------------------------------------------------
		public double GetCircumference() {
			return 2 * (Width + Height);
		}

		//-----------------------------------------------------------------------------
		public StPoint GetCorner(SuRelativeCornerPosition ePos) {
			// Any value other than the three listed, including undefined enum values, gives
			// TopRight.
			switch (ePos) {
			case SuRelativeCornerPosition.BottomLeft:  return BottomLeft;
			case SuRelativeCornerPosition.BottomRight: return BottomRight;
			case SuRelativeCornerPosition.TopLeft:     return TopLeft;

			default: return TopRight;
			}
		}

		//-----------------------------------------------------------------------------
		public StLine GetEdgeLine(SuRelativePosition ePos) {
			// Right and any other value both give RightLine.
			switch (ePos) {
			case SuRelativePosition.Top:    return TopLine;
			case SuRelativePosition.Bottom: return BottomLine;
			case SuRelativePosition.Left:   return LeftLine;
			case SuRelativePosition.Right:

			default: return RightLine;
			}
		}

		//-----------------------------------------------------------------------------
		public override int GetHashCode() {
			// All empty rectangles hash to 0, which keeps the hash consistent with Equals treating
			// every empty rectangle as equal.
			if (IsEmpty) { return 0; } return X.GetHashCode() ^ Y.GetHashCode() ^ Width.GetHashCode() ^ Height.GetHashCode();
		}

		//-----------------------------------------------------------------------------
		public StRect GetIntersection(StRect rectCompare) {
			// The copy lets the in-place Intersect run without changing this rectangle.
			var rect = this;
			rect.Intersect(rectCompare);
			return rect;
		}

		//-----------------------------------------------------------------------------
		public StRect GetRightHalf() {
			// Example: (0,0,10,4) gives (5,0,5,4).
			return new StRect(X + Width / 2, Y, Width / 2, Height);
		}

		//-----------------------------------------------------------------------------
		public bool HasHeightAndWidthOfAtLeast(double dSize) {
			// For Empty, the negative-infinity sizes make this false for any finite dSize.
			return Width >= dSize && Height >= dSize;
		}

		//-----------------------------------------------------------------------------
		public void Inflate(StSize size) {
			Inflate(size.WidthValue, size.HeightValue);
		}

		//-----------------------------------------------------------------------------
		public void Inflate(double width, double height) {
			// Each side moves outward by the amount, so each size grows by twice that amount; this
			// is why width and height are each added twice. Example: (0,0,10,4) inflated by (2,1)
			// gives (-2,-1,14,6). Negative amounts shrink the rectangle, and if a size drops below
			// zero the result is Empty, for example width 10 inflated by -6.
			if (IsEmpty) { throw new InvalidOperationException(); }

			RectX -= width;
			RectY -= height;
			RectWidth += width;
			RectWidth += width;
			RectHeight += height;
			RectHeight += height;

			if (RectWidth >= 0 && RectHeight >= 0) {} else { this = EmptyRect; }
		}

		//-----------------------------------------------------------------------------
		public List<StPoint> Intersect(StLine line, bool bSegmentsOnly, double dCalculationErrorConstant = 0.0) {
			// The edges are tried in the order top, bottom, left, right, each with the same
			// segment flag and tolerance. Non-null results are appended in that order, so the list
			// holds at most four points and may be empty.
			var lstReturnVal = new List<StPoint>(4);

			var pntIntersect = default(StPoint?);

			for (var i = 0; i < 4; ++i) {
				if (i == 0) { pntIntersect = line.Intersect(TopLine, bSegmentsOnly, dCalculationErrorConstant); } else
					if (i == 1) { pntIntersect = line.Intersect(BottomLine, bSegmentsOnly, dCalculationErrorConstant); } else
						if (i == 2) { pntIntersect = line.Intersect(LeftLine, bSegmentsOnly, dCalculationErrorConstant); } else
							pntIntersect = line.Intersect(RightLine, bSegmentsOnly, dCalculationErrorConstant);

				if (pntIntersect != null) { lstReturnVal.Add(pntIntersect.Value); }
			}

			return lstReturnVal;
		}

		//-----------------------------------------------------------------------------
		public void Intersect(StRect rect) {
			// Disjoint or empty inputs give Empty. Touching edges count as intersecting, so
			// (0,0,10,10) with (10,0,5,10) gives X=10 with width 0. The clamp at zero keeps the
			// sizes non-negative.
			if (IntersectsWith(rect)) {} else {
				this = Empty;
				return;
			}

			var dLeft = Math.Max(Left, rect.Left);
			var dTop = Math.Max(Top, rect.Top);

			RectWidth = Math.Max(Math.Min(Right, rect.Right) - dLeft, 0);
			RectHeight = Math.Max(Math.Min(Bottom, rect.Bottom) - dTop, 0);
			RectX = dLeft;
			RectY = dTop;
		}

		//-----------------------------------------------------------------------------
		public bool IntersectsWith(StRect rectCompare, double dTolerance) {
			// Both copies grow by dTolerance on every side, so rectangles separated by a gap of up
			// to twice the tolerance count as intersecting. Example: a gap of 1.5 with tolerance 1
			// gives true. Inflate throws on Empty, so an empty rectangle here raises
			// InvalidOperationException rather than returning false.
			var rect1 = this;
			var rect2 = rectCompare;

			rect1.Inflate(dTolerance, dTolerance);
			rect2.Inflate(dTolerance, dTolerance);

			return rect1.IntersectsWith(rect2);
		}

		//-----------------------------------------------------------------------------
		public bool IntersectsWith(StRect rect) {
			if (IsEmpty || rect.IsEmpty) { return false; }

			// The edges are inclusive, so rectangles that only share a border intersect.
			return rect.Left <= Right && rect.Right >= Left && rect.Top <= Bottom && rect.Bottom >= Top;
		}

		//-----------------------------------------------------------------------------
		public void Offset(StVector offsetVector) {
			// Throws on Empty, whereas Scale leaves an empty rectangle untouched.
			if (IsEmpty) { throw new InvalidOperationException(); }

			RectX += offsetVector.xComponent;
			RectY += offsetVector.yComponent;
		}

		//-----------------------------------------------------------------------------
		public void Offset(double offsetX, double offsetY) {
			if (IsEmpty) { throw new InvalidOperationException(); }

			RectX += offsetX;
			RectY += offsetY;
		}

		//-----------------------------------------------------------------------------
		public StRect Round() {
			// Rounds the four edges rather than the position and size, so the new width is the
			// difference of the rounded edges. Math.Round sends midpoints to even: Left 0.5 and
			// Right 2.5 become 0 and 2, giving width 2.
			return new StRect(new StPoint(Math.Round(Left), Math.Round(Top)), new StPoint(Math.Round(Right), Math.Round(Bottom)));
		}

		/// <summary>
		///     Rounds Left, Top, Right and Bottom with SuMath.RoundWithConvertedDecimalValues.
		/// </summary>
		public StRect RoundWithConvertedDecimalValues() {
			return new StRect(new StPoint(SuMath.RoundWithConvertedDecimalValues(Left), SuMath.RoundWithConvertedDecimalValues(Top)), new StPoint(SuMath.RoundWithConvertedDecimalValues(Right), SuMath.RoundWithConvertedDecimalValues(Bottom)));
		}

		//-----------------------------------------------------------------------------
		public void Scale(double scaleX, double scaleY) {
			// An empty rectangle is returned unchanged without an error. Multiplying position and
			// size scales about the origin. A negative factor leaves a negative size, so the edge
			// is moved and the sign flipped. Example: X=2, Width=3 with scaleX -1 becomes X=-2,
			// Width=-3, then X=-5, Width=3, which covers -5 to -2, the mirror of 2 to 5.
			if (IsEmpty) { return; }

			RectX *= scaleX;
			RectY *= scaleY;
			RectWidth *= scaleX;
			RectHeight *= scaleY;

			if (scaleX < 0) {
				RectX += RectWidth;
				RectWidth *= -1;
			}

			if (scaleY < 0) {
				RectY += RectHeight;
				RectHeight *= -1;
			}
		}

		//-----------------------------------------------------------------------------
		public void Union(StRect rect) {
			// An empty this takes the other rectangle as a whole, even when that one is empty too.
			if (IsEmpty) {
				this = rect;
				return;
			}

			if (rect.IsEmpty) { return; }

			var dLeft = Math.Min(Left, rect.Left);
			var dTop = Math.Min(Top, rect.Top);
			// An infinite width is carried through directly instead of being derived by
			// subtracting edges.
			var dWidth =
				rect.Width == double.PositiveInfinity || Width == double.PositiveInfinity ? double.PositiveInfinity : Math.Max(Math.Max(Right, rect.Right) - dLeft, 0);
			var dHeight =
				rect.Height == double.PositiveInfinity || Height == double.PositiveInfinity ? double.PositiveInfinity : Math.Max(Math.Max(Bottom, rect.Bottom) - dTop, 0);

			// This rectangle is non-empty at this point and both sizes are at least zero, so none
			// of these setters throws.
			Width = dWidth;
			Height = dHeight;
			X = dLeft;
			Y = dTop;
		}

		//-----------------------------------------------------------------------------
		public void Union(StPoint point) { Union(new StRect(point, point)); }
		//-----------------------------------------------------------------------------
		public StPoint Center() {
			// Example: (2,2,4,6) gives (4,5).
			return new StPoint(Left + Width / 2, Top + Height / 2);
		}

		//-----------------------------------------------------------------------------
		public StPoint CenterBottom() {
			return new StPoint(Left + Width / 2, Bottom);
		}

		//-----------------------------------------------------------------------------
		public StPoint CenterLeft() {
			return new StPoint(Left, Top + Height / 2);
		}

		//-----------------------------------------------------------------------------
		public StPoint CenterRight() {
			return new StPoint(Right, Top + Height / 2);
		}

		//-----------------------------------------------------------------------------
		public StPoint CenterTop() {
			return new StPoint(Left + Width / 2, Top);
		}

		//-----------------------------------------------------------------------------
		public StPoint Clip(StPoint point) {
			// Each coordinate is clamped on its own, so a point outside moves to the nearest point
			// on the border, and a point inside is unchanged. Example: rect (0,0,10,4) and point
			// (12,-1) give (10,0).
			var returnVal = point;

			if (returnVal.X < Left) { returnVal.X = Left; }

			if (returnVal.X > Right) { returnVal.X = Right; }

			if (returnVal.Y < Top) { returnVal.Y = Top; }

			if (returnVal.Y > Bottom) { returnVal.Y = Bottom; }

			return returnVal;
		}
	}

	//-----------------------------------------------------------------------------
}
