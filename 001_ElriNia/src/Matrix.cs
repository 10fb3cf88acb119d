using System;

namespace ElriNia
{
	/// <summary>
	/// 2D affine matrix for row vectors: x' = x*M11 + y*M21 + OffsetX, y' = x*M12 + y*M22 + OffsetY.
	/// A*B applies A first. A default (never set) matrix is the identity.
	/// </summary>
	[Serializable]
	internal struct Matrix
	{
		private double _m11;
		private double _m12;
		private double _m21;
		private double _m22;
		private double _offsetX;
		private double _offsetY;
		// False while the matrix is still default(Matrix); its elements then read as the identity.
		private bool _isSet;

		internal Matrix(double m11, double m12, double m21, double m22, double offsetX, double offsetY)
		{
			_m11 = m11;
			_m12 = m12;
			_m21 = m21;
			_m22 = m22;
			_offsetX = offsetX;
			_offsetY = offsetY;
			_isSet = true;
		}

		private static Matrix Identity => new Matrix(1, 0, 0, 1, 0, 0);

		private void EnsureSet()
		{
			if (!_isSet) this = Identity;
		}

		internal double M11 { get { return _isSet ? _m11 : 1.0; } set { EnsureSet(); _m11 = value; } }
		internal double M12 { get { return _m12; } set { EnsureSet(); _m12 = value; } }
		internal double M21 { get { return _m21; } set { EnsureSet(); _m21 = value; } }
		internal double M22 { get { return _isSet ? _m22 : 1.0; } set { EnsureSet(); _m22 = value; } }
		internal double OffsetX { get { return _offsetX; } set { EnsureSet(); _offsetX = value; } }
		internal double OffsetY { get { return _offsetY; } set { EnsureSet(); _offsetY = value; } }

		internal bool IsIdentity { get { return this == Identity; } }

		/// <summary>Append: this becomes this * matrix.</summary>
		internal void Append(Matrix matrix) { this = this * matrix; }

		/// <summary>Prepend: this becomes matrix * this.</summary>
		internal void Prepend(Matrix matrix) { this = matrix * this; }

		internal void Invert()
		{
			double m11 = M11, m12 = _m12, m21 = _m21, m22 = M22;
			double det = m11 * m22 - m12 * m21;
			if (det == 0.0)
			{
				throw new SuInvalidTransformException();
			}
			this = new Matrix(m22 / det, -m12 / det, -m21 / det, m11 / det,
				(m21 * _offsetY - m22 * _offsetX) / det, (m12 * _offsetX - m11 * _offsetY) / det);
		}

		/// <summary>Scale (appended)</summary>
		internal void Scale(double scaleX, double scaleY) { Append(new Matrix(scaleX, 0, 0, scaleY, 0, 0)); }

		internal void ScalePrepend(double scaleX, double scaleY) { Prepend(new Matrix(scaleX, 0, 0, scaleY, 0, 0)); }

		internal void TranslatePrepend(double offsetX, double offsetY) { Prepend(new Matrix(1, 0, 0, 1, offsetX, offsetY)); }

		/// <summary>Rotate (appended, degrees): (1,0) maps to (cos, sin).</summary>
		internal void Rotate(double degrees) { Append(CreateRotation(degrees, 0, 0)); }

		/// <summary>RotateAt (appended, degrees)</summary>
		internal void RotateAt(double degrees, double centerX, double centerY) { Append(CreateRotation(degrees, centerX, centerY)); }

		/// <summary>Skew (appended, degrees)</summary>
		internal void Skew(double skewXDegrees, double skewYDegrees)
		{
			Append(new Matrix(1, Math.Tan(SuConvertUnits.DegreesToRadians(skewYDegrees)),
				Math.Tan(SuConvertUnits.DegreesToRadians(skewXDegrees)), 1, 0, 0));
		}

		/// <summary>Transform of a point</summary>
		internal StPoint Transform(StPoint point)
		{
			return new StPoint(point.X * M11 + point.Y * _m21 + _offsetX, point.X * _m12 + point.Y * M22 + _offsetY);
		}

		/// <summary>Transform of a vector, without translation</summary>
		internal StVector Transform(StVector vector)
		{
			return new StVector(vector.X * M11 + vector.Y * _m21, vector.X * _m12 + vector.Y * M22);
		}

		private static Matrix CreateRotation(double degrees, double centerX, double centerY)
		{
			double radians = SuConvertUnits.DegreesToRadians(degrees);
			double cos = Math.Cos(radians), sin = Math.Sin(radians);
			return new Matrix(cos, sin, -sin, cos,
				centerX - centerX * cos + centerY * sin, centerY - centerX * sin - centerY * cos);
		}

		public static Matrix operator *(Matrix a, Matrix b)
		{
			double a11 = a.M11, a22 = a.M22, b11 = b.M11, b22 = b.M22;
			return new Matrix(
				a11 * b11 + a._m12 * b._m21, a11 * b._m12 + a._m12 * b22,
				a._m21 * b11 + a22 * b._m21, a._m21 * b._m12 + a22 * b22,
				a._offsetX * b11 + a._offsetY * b._m21 + b._offsetX, a._offsetX * b._m12 + a._offsetY * b22 + b._offsetY);
		}

		public static bool operator ==(Matrix a, Matrix b)
		{
			return a.M11 == b.M11 && a._m12 == b._m12 && a._m21 == b._m21
				&& a.M22 == b.M22 && a._offsetX == b._offsetX && a._offsetY == b._offsetY;
		}

		public static bool operator !=(Matrix a, Matrix b) { return !(a == b); }

		public override bool Equals(object obj) { return obj is Matrix matrix && this == matrix; }

		public override int GetHashCode()
		{
			return HashCode.Combine(M11, _m12, _m21, M22, _offsetX, _offsetY);
		}
	}

	internal static class RectOps
	{
		/// <summary>
		/// The rect becomes the axis-aligned box around its four transformed corners; an empty rect
		/// stays empty.
		/// </summary>
		internal static void Transform(ref StRect rect, ref Matrix matrix)
		{
			if (rect.IsEmpty) return;
			rect = StRect.Create(new[] { matrix.Transform(rect.TopLeft), matrix.Transform(rect.TopRight),
				matrix.Transform(rect.BottomLeft), matrix.Transform(rect.BottomRight) });
		}
	}
}
