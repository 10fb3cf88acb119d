using System;

namespace ElriNia
{
	/// <summary>
	/// 3x3 Matrix for 2D Transformations
	/// </summary>
	[System.Serializable]
	public class SuTransform
	{
		/// <summary>
		/// Held by value: Inverse copies it into a new instance before inverting, so the copy's
		/// inversion leaves this instance unchanged.
		/// </summary>
		Matrix _matrix;

		double M11
		{
			get { return _matrix.M11; }
			set { _matrix.M11 = value; }
		}

		double M12
		{
			get { return _matrix.M12; }
			set { _matrix.M12 = value; }
		}

		double M21
		{
			get { return _matrix.M21; }
			set { _matrix.M21 = value; }
		}

		double M22
		{
			get { return _matrix.M22; }
			set { _matrix.M22 = value; }
		}

		double OffsetX
		{
			get { return _matrix.OffsetX; }
			set { _matrix.OffsetX = value; }
		}

		double OffsetY
		{
			get { return _matrix.OffsetY; }
			set { _matrix.OffsetY = value; }
		}


		/// <summary>
		/// Transformation is the identity transformation
		/// </summary>
		public bool IsIdentity
		{
			get { return _matrix.IsIdentity; }
		}


		/// <summary>
		/// Inequality operator
		/// </summary>
		/// <param name="tfm1"></param>
		/// <param name="tfm2"></param>
		/// <returns></returns>
		public static bool operator !=(SuTransform tfm1, SuTransform tfm2) { return !(tfm1 == tfm2); }


		/// <summary>
		/// Multiplication operator
		/// </summary>
		public static SuTransform operator *(SuTransform b, SuTransform c) 
		{
			SuTransform tfm = new SuTransform();
			// Order matters: with row vectors, b*c applies b first and then c.
			tfm._matrix = b._matrix * c._matrix;
			return tfm;
		}

		/// <summary>
		/// Equalitiy operator
		/// </summary>
		/// <param name="tfm1"></param>
		/// <param name="tfm2"></param>
		/// <returns></returns>
		public static bool operator ==(SuTransform tfm1, SuTransform tfm2)
		{
			// The casts to object avoid calling this operator recursively. Two null references are
			// equal; a null and a non-null instance are not.
			if ((object)tfm1 == null) 
			{
				return ((object)tfm2) == null;
			}
			if ((object)tfm1 == (object)tfm2) 
			{
				return true;
			}
			if (((object)tfm2 == null)) 
			{
				return false;
			}
			return tfm1._matrix == tfm2._matrix;
		}


		/// <summary>
		/// Append another transformation to the end of this transformation
		/// </summary>
		/// <param name="tfm"></param>
		public void Append(SuTransform tfm)
		{
			_matrix.Append(tfm._matrix);
		}


		/// <summary>
		/// Tests whether this instance is equal to a specified object
		/// </summary>
		public override bool Equals(Object obj)
		{
			SuTransform tfm = obj as SuTransform;
			if (tfm == null) return false;
			return _matrix == tfm._matrix;
		}


		/// <summary>
		/// Tests whether this instance is equal to another instance
		/// </summary>
		public bool Equals(SuTransform tfm)
		{
			if ((object)tfm == null) return false;
			return _matrix == tfm._matrix;
		}


		/// <summary>
		/// Returns a hash code
		/// </summary>
		public override int GetHashCode()
		{
			// Built from the matrix values that Equals compares, so equal transforms hash alike.
			return _matrix.GetHashCode();
		}


		/// <summary>
		/// Inverses this matrix
		/// </summary>
		/// <returns>A new instance which is the inverse of this instance</returns>
		public SuTransform Inverse()
		{
			SuTransform tfm = new SuTransform();
			tfm._matrix = this._matrix;
			tfm._matrix.Invert();
			return tfm;
		}


		/// <summary>
		/// Append mirroring in the x-Axis to this transformation
		/// </summary>
		public void MirrorX()
		{
			// Scaling x by -1 reflects across the y-axis, so points are flipped horizontally.
			_matrix.Scale(-1.0, 1.0);
		}


		/// <summary>
		/// Append mirroring in the x-Axis and the y-Axis to this transformation
		/// </summary>
		public void MirrorXandY()
		{
			_matrix.Scale(-1.0, -1.0);
		}


		/// <summary>
		/// Append mirroring in the y-Axis to this transformation
		/// </summary>
		public void MirrorY()
		{
			_matrix.Scale(1.0, -1.0);
		}


		/// <summary>
		/// Prepend a pretransformation to this instance
		/// </summary>
		/// <param name="tfm">Transformation</param>
		public void Prepend(SuTransform tfm)
		{
			_matrix.Prepend(tfm._matrix);
		}


		/// <summary>
		/// Test whether this transformations preserves parallel lines and only rotates by 90 degrees.
		/// </summary>
		public bool PreservesParLinesAndOnlyRotatesBy90()
		{
			// Zero diagonal means the axes are swapped (a 90 or 270 degree turn, possibly mirrored
			// or scaled); zero off-diagonal means axes stay put. Either way axis-parallel lines
			// stay axis-parallel. Comparisons are exact, so an angle rotation that leaves tiny
			// rounding residue in these elements is rejected.
			if (M11 == 0.0 && M22 == 0.0)
			{
				return true;
			}
			return M12 == 0.0 && M21 == 0.0;
		}


		/// <summary>
		/// Prepend a pretranslation.
		/// This is used in the recycler and should not be used to often.
		/// </summary>
		/// <param name="dOffsetX"></param>
		/// <param name="dOffsetY"></param>
		public void PreTranslate(double dOffsetX, double dOffsetY)
		{
			_matrix.TranslatePrepend(dOffsetX, dOffsetY);
		}


		/// <summary>
		/// Append rotation to this transformation
		/// </summary>
		/// <param name="dDegrees"></param>
		public void Rotate(double dDegrees)
		{
			_matrix.Rotate(dDegrees);
		}


		/// <summary>
		/// Append a rotation around a given Position to this transformation
		/// </summary>
		/// <param name="dDegrees">Rotation angle</param>
		/// <param name="centerX">PositionX</param>
		/// <param name="centerY">PositionY</param>
		public void RotateAt(double dDegrees, double centerX, double centerY)
		{
			_matrix.RotateAt(dDegrees, centerX, centerY);
		}


		/// <summary>
		/// Append a rotation of 180 degrees around the coordinate origin to this transformation
		/// </summary>
		public void Rotate180()
		{
			// Fixed 180 degree matrix with exact zeros, so the parallel-line tests stay true,
			// which a Rotate(180) could spoil through rounding.
			Matrix matrix = new Matrix(-1, 0, 0, -1, 0, 0);
			_matrix.Append(matrix);
		}


		/// <summary>
		/// Append a rotation of 270 degrees around the coordinate origin to this transformation
		/// </summary>
		public void Rotate270()
		{
			// Exact 270 degree matrix: (x,y) maps to (y,-x).
			Matrix matrix = new Matrix(0, -1, +1, 0, 0, 0);
			_matrix.Append(matrix);
		}


		/// <summary>
		/// Append a rotation of 90 degrees around the coordinate origin to this transformation
		/// </summary>
		public void Rotate90()
		{
			// Exact 90 degree matrix: (x,y) maps to (-y,x).
			Matrix matrix = new Matrix(0, +1, -1, 0, 0, 0);
			_matrix.Append(matrix);
		}


		/// <summary>
		/// Append a scaling to this transformation
		/// </summary>
		/// <param name="dScale"></param>
		public void Scale(double dScale)
		{
			Scale(dScale, dScale);
		}


		/// <summary>
		/// Append a scaling to this transformation for X and Y
		/// </summary>
		/// <param name="dScaleX"></param>
		/// <param name="dScaleY"></param>
		public void Scale(double dScaleX, double dScaleY)
		{
			_matrix.Scale(dScaleX, dScaleY);
		}


		/// <summary>
		/// Prepend a scaling to this transformation
		/// </summary>
		/// <param name="dScale"></param>
		public void ScalePrepend(double dScale)
		{
			_matrix.ScalePrepend(dScale,dScale);
		}


		/// <summary>
		/// Test wether this transformation contains only scaling and translation
		/// </summary>
		/// <returns>Returns true if this transformation contains only scaling and translation</returns>
		public bool ScalesOrTranslatesOnly()
		{
			// Translation is ignored here; only the off-diagonal elements must be zero, so
			// mirroring by negative scale also passes.
			if( M21 == 0.0 && M12 == 0.0) return true;
			return false;
		}


		/// <summary>
		/// Append a skewing to this transformation
		/// </summary>
		/// <param name="dSkewAngleDegrX"></param>
		/// <param name="dSkewAngleDegrY"></param>
		public void Skew(double dSkewAngleDegrX, double dSkewAngleDegrY)
		{
			_matrix.Skew(dSkewAngleDegrX, dSkewAngleDegrY);
		}
			
		
		/// <summary>
		/// Append a skewing to this transformation
		/// </summary>
		/// <param name="dSkewAngleDegrX"></param>
		public void SkewX(double dSkewAngleDegrX)
		{
			Skew(dSkewAngleDegrX, 0.0);
		}
			
		
		/// <summary>
		/// Append a skewing to this transformation
		/// </summary>
		/// <param name="dSkewAngleDegrY"></param>
		public void SkewY(double dSkewAngleDegrY)
		{
			Skew(0.0, dSkewAngleDegrY);
		}

		/// <summary>
		/// Transform a point using the given tranfsormation.
		/// </summary>
		/// <param name="pnt">Point</param>
		public StPoint Transform(StPoint pnt)
		{
			// Row-vector convention: x' = x*M11 + y*M21 + OffsetX. Example: with M11=0, M21=-1,
			// M12=1, M22=0 and no offset, point (2,3) maps to (-3,2).
			double X = pnt.X * M11 + pnt.Y * M21 + OffsetX;
			double Y = pnt.X * M12 + pnt.Y * M22 + OffsetY;
			return new StPoint(X, Y);
		}


		/// <summary>
		/// Transform a vector using this transformation. 
		/// Important: Translation will be ignored
		/// </summary>
		/// <param name="vect"></param>
		public StVector Transform(StVector vect)
		{
			// Same linear part as for points but without the offsets, so a pure translation leaves
			// every vector unchanged.
			double X = vect.X * M11 + vect.Y * M21;
			double Y = vect.X * M12 + vect.Y * M22;
			return new StVector(X, Y);
		}


		/// <summary>
		/// Transform a line using this transformation
		/// </summary>
		public void Transform(StLine line)
		{
			line.PntFirst = Transform(line.PntFirst);
			line.PntLast = Transform(line.PntLast);
		}


		/// <summary>
		/// Transform a bezier using this transformation
		/// </summary>
		/// <param name="bezier"></param>
		public void Transform(StBezier bezier)
		{
			// All four points are mapped, control points included, which reproduces the curve
			// exactly under any affine transformation.
			bezier.PntFirst = Transform(bezier.PntFirst);
			bezier.ControlPoint2 = Transform(bezier.ControlPoint2);
			bezier.ControlPoint3 = Transform(bezier.ControlPoint3);
			bezier.EndPoint = Transform(bezier.EndPoint);
		}


		/// <summary>
		/// Transform a Relative Position using this transformation
		/// </summary>
		/// <param name="eValue">Relative Position</param>
		/// <returns>Transformed relative position</returns>
		/// <remarks>
		/// Will round the transformation to 90 degree.
		/// </remarks>
		public SuRelativePosition Transform(SuRelativePosition eValue)
		{
			// Maps the side's direction vector through the linear part only, so translation has no
			// effect; the conversion back to a relative position is what rounds the result to a 90
			// degree step.
			StVector vect = eValue.GetDirectionVector();
			vect = this.Transform(vect);
			return vect.ToRelativePosition();
		}


		/// <summary>
		/// Transform a Relative Corner Position using this transformation
		/// </summary>
		/// <param name="eValue">Relative Corner Position</param>
		/// <returns>Transformed relative corner position</returns>
		/// <remarks>
		/// Will round the transformation to 90 degree.
		/// </remarks>
		public SuRelativeCornerPosition Transform(SuRelativeCornerPosition eValue)
		{
			// The corner is split into its horizontal and vertical parts, and each is mapped on
			// its own. After a 90 degree turn the mapped horizontal part becomes vertical, so
			// Combine receives the two parts in swapped roles.
			eValue.Break(out SuRelativePosition eHorz, out SuRelativePosition eVert);
			eHorz = this.Transform(eHorz);
			eVert = this.Transform(eVert);
			return eHorz.Combine(eVert);
		}


		/// <summary>
		/// Transform a rectangle using this transformation
		/// </summary>
		/// <param name="rect">Rectangle</param>
		/// <param name="bThrowException">If true, this method will throw an exception when this trafo does not preserve parallel lines and rotates only by 90 degrees.</param>
		public StRect Transform(StRect rect, bool bThrowException = false)
		{
			// Only the two opposite corners are mapped, which describes the image only when
			// axis-parallel edges stay axis-parallel; with the flag off, a skewed or arbitrarily
			// rotated rect is still built from those two corners.
			if (bThrowException && (!PreservesParLinesAndOnlyRotatesBy90()))
			{
				throw new SuInvalidTransformException();
			}

			StPoint pnt1 = Transform(rect.TopLeft);
			StPoint pnt2 = Transform(rect.BottomRight);
			// After mirroring or a 90 degree turn the mapped corners may no longer be top-left and
			// bottom-right; the StRect constructor receives them in that order.
			return new StRect(pnt1, pnt2);
		}


		/// <summary>
		/// Transform a rectangle using this transformation
		/// </summary>
		/// <param name="rect">Original rect</param>
		/// <param name="rectTransformed">Transformed Rectangle</param>
		/// <returns>True, if the transformation was succesfull</returns>
		/// <remarks>This method will perform a transformation on the rect when the transformation PreservesParLinesAndOnlyRotatesBy90()</remarks>
		public bool TransformSafe(StRect rect, out StRect rectTransformed)
		{
			rectTransformed = default;
			// Leaves rectTransformed at its default when the transformation would not keep the
			// rect axis-parallel.
			if (!PreservesParLinesAndOnlyRotatesBy90()) return false;
			rectTransformed = new StRect(Transform(rect.TopLeft), Transform(rect.BottomRight));
			return true;
		}


		/// <summary>
		/// Append a translation to the end of this transformation
		/// </summary>
		/// <param name="pntTo"></param>
		public void Translate(StPoint pntTo)
		{
			Translate(pntTo.X, pntTo.Y);
		}


		/// <summary>
		/// Append a translation to the end of this transformation
		/// </summary>
		/// <param name="vectTo"></param>
		public void Translate(StVector vectTo)
		{
			Translate(vectTo.X, vectTo.Y);
		}


		/// <summary>
		/// Append a translation to the end of this transformation
		/// </summary>
		/// <param name="dOffsetX"></param>
		/// <param name="dOffsetY"></param>
		public void Translate(double dOffsetX, double dOffsetY)
		{
			// Adds directly to the offset elements, which is the same as appending a translation,
			// because in the row-vector convention the offset is added after the linear part.
			OffsetX = OffsetX + dOffsetX;
			OffsetY = OffsetY + dOffsetY;
		}


		/// <summary>
		/// Reset the translation elements in the matrix
		/// </summary>
		public void ResetTranslation()
		{ 
			OffsetX = 0; 
			OffsetY = 0;
		}


		/// <summary>
		/// Test whether this transformation contains only translation
		/// </summary>
		public bool TranslatesOnly()
		{
			// Offsets are not checked; any translation is allowed when the linear part is exactly
			// the identity.
			if ( M11 == 1.0 && M12 == 0.0)
			{
				if (M21 == 0.0 && M22 == 1.0)
				{
					return true;
				}
			}
			return false;
		}


		/// <summary>
		/// Test whether this transformation contains only scaling.
		/// The off-diagonal elements and the translation elements must be zero.
		/// </summary>
		public bool UniformScalesOnly()
		{
			// Despite the name, M11 and M22 are not compared, so unequal x and y scales and
			// mirroring pass too.
			if (M21 == 0.0 && M12 == 0.0)
			{
				if(OffsetX == 0.0 && OffsetY == 0.0)
				{
					return true;
				}
			}
			return false;
		}
	}
}
