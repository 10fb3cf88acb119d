using System;
using ElriNia;

namespace xGoUON1jpOT5jpoOAZ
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

		internal double OQROddwIRh() { return _isSet ? _m11 : 1.0; }
		internal void nTbOzbHmnc(double value) { EnsureSet(); _m11 = value; }
		internal double t7JYruxNct() { return _m12; }
		internal void rMMYfZmrFS(double value) { EnsureSet(); _m12 = value; }
		internal double PZpYYbbaw1() { return _m21; }
		internal void ubmYVU4KUD(double value) { EnsureSet(); _m21 = value; }
		internal double dJGYy98VfV() { return _isSet ? _m22 : 1.0; }
		internal void NA9YFL29Dl(double value) { EnsureSet(); _m22 = value; }
		internal double QqhYuUyq6v() { return _offsetX; }
		internal void exjYAXF7hE(double value) { EnsureSet(); _offsetX = value; }
		internal double ruWYXiZkyI() { return _offsetY; }
		internal void nNRYhNhqlP(double value) { EnsureSet(); _offsetY = value; }

		/// <summary>IsIdentity</summary>
		internal bool DfbOgdYEYD() { return this == Identity; }

		/// <summary>Append: this becomes this * matrix.</summary>
		internal void mqSORuitjP(Matrix matrix) { this = this * matrix; }

		/// <summary>Prepend: this becomes matrix * this.</summary>
		internal void PupOk97WYS(Matrix matrix) { this = matrix * this; }

		/// <summary>Invert</summary>
		internal void UdTOeBIh4x()
		{
			double m11 = OQROddwIRh(), m12 = _m12, m21 = _m21, m22 = dJGYy98VfV();
			double det = m11 * m22 - m12 * m21;
			if (det == 0.0)
			{
				throw new SuInvalidTransformException();
			}
			this = new Matrix(m22 / det, -m12 / det, -m21 / det, m11 / det,
				(m21 * _offsetY - m22 * _offsetX) / det, (m12 * _offsetX - m11 * _offsetY) / det);
		}

		/// <summary>Scale (appended)</summary>
		internal void LDsOJgBrfv(double scaleX, double scaleY) { mqSORuitjP(new Matrix(scaleX, 0, 0, scaleY, 0, 0)); }

		/// <summary>ScalePrepend</summary>
		internal void e0qOIiRphC(double scaleX, double scaleY) { PupOk97WYS(new Matrix(scaleX, 0, 0, scaleY, 0, 0)); }

		/// <summary>TranslatePrepend</summary>
		internal void pYBOCeeLhX(double offsetX, double offsetY) { PupOk97WYS(new Matrix(1, 0, 0, 1, offsetX, offsetY)); }

		/// <summary>Rotate (appended, degrees): (1,0) maps to (cos, sin).</summary>
		internal void l7qOpt7mQR(double degrees) { mqSORuitjP(CreateRotation(degrees, 0, 0)); }

		/// <summary>RotateAt (appended, degrees)</summary>
		internal void VQIOMEAeom(double degrees, double centerX, double centerY) { mqSORuitjP(CreateRotation(degrees, centerX, centerY)); }

		/// <summary>Skew (appended, degrees)</summary>
		internal void WpjOvhVmiU(double skewXDegrees, double skewYDegrees)
		{
			mqSORuitjP(new Matrix(1, Math.Tan(SuConvertUnits.DegreesToRadians(skewYDegrees)),
				Math.Tan(SuConvertUnits.DegreesToRadians(skewXDegrees)), 1, 0, 0));
		}

		/// <summary>Transform of a point</summary>
		internal StPoint MuOO5NQfL1(StPoint point)
		{
			return new StPoint(point.X * OQROddwIRh() + point.Y * _m21 + _offsetX, point.X * _m12 + point.Y * dJGYy98VfV() + _offsetY);
		}

		/// <summary>Transform of a vector, without translation</summary>
		internal StVector r0TOaVwhhD(StVector vector)
		{
			return new StVector(vector.X * OQROddwIRh() + vector.Y * _m21, vector.X * _m12 + vector.Y * dJGYy98VfV());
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
			double a11 = a.OQROddwIRh(), a22 = a.dJGYy98VfV(), b11 = b.OQROddwIRh(), b22 = b.dJGYy98VfV();
			return new Matrix(
				a11 * b11 + a._m12 * b._m21, a11 * b._m12 + a._m12 * b22,
				a._m21 * b11 + a22 * b._m21, a._m21 * b._m12 + a22 * b22,
				a._offsetX * b11 + a._offsetY * b._m21 + b._offsetX, a._offsetX * b._m12 + a._offsetY * b22 + b._offsetY);
		}

		public static bool operator ==(Matrix a, Matrix b)
		{
			return a.OQROddwIRh() == b.OQROddwIRh() && a._m12 == b._m12 && a._m21 == b._m21
				&& a.dJGYy98VfV() == b.dJGYy98VfV() && a._offsetX == b._offsetX && a._offsetY == b._offsetY;
		}

		public static bool operator !=(Matrix a, Matrix b) { return !(a == b); }

		public override bool Equals(object obj) { return obj is Matrix matrix && this == matrix; }

		public override int GetHashCode()
		{
			return HashCode.Combine(OQROddwIRh(), _m12, _m21, dJGYy98VfV(), _offsetX, _offsetY);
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
			rect = StRect.Create(new[] { matrix.MuOO5NQfL1(rect.TopLeft), matrix.MuOO5NQfL1(rect.TopRight),
				matrix.MuOO5NQfL1(rect.BottomLeft), matrix.MuOO5NQfL1(rect.BottomRight) });
		}
	}
}
