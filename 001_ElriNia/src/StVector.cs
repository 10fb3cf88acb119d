/*
 * A mutable two-dimensional vector of doubles, used with StPoint, StSize, Matrix and
 * SuRelativePosition. Operators and static methods return new vectors. Negate, Normalize and the X
 * and Y setters change the instance in place, so calling them on a copy leaves the original
 * unchanged. AngleBetween gives signed degrees through Atan2, and the axis-angle helpers and
 * ToRelativePosition build on it. The scaling helpers compose Normalize, division and
 * multiplication.
 */
using System;

namespace ElriNia
{
    public struct StVector
    {
        internal static StVector ApplyTransform(StVector vector, Matrix matrix)
        {
            return matrix.Transform(vector);
        }

        public StVector(double x, double y)
        {
            this.xComponent = x;
            this.yComponent = y;
        }

        public double Length
        {
            get
            {
                // Euclidean norm; (3,4) gives 5. LengthSquared below skips the square root for
                // comparisons.
                return Math.Sqrt(this.xComponent * this.xComponent + this.yComponent * this.yComponent);
            }
        }

        public double LengthSquared
        {
            get
            {
                return this.xComponent * this.xComponent + this.yComponent * this.yComponent;
            }
        }

        public double X
        {
            get
            {
                return this.xComponent;
            }
            set
            {
                this.xComponent = value;
            }
        }

        public double Y
        {
            get
            {
                return this.yComponent;
            }
            set
            {
                this.yComponent = value;
            }
        }

        /// <summary>
        /// Folds the signed angle from AngleBetween (-180 to 180) into 0 to 90, so parallel,
        /// opposite and perpendicular pairs give 0, 0 and 90. For example -30 becomes 150 and then
        /// 30.
        /// </summary>
        public static double AbsAngleBetweenFrom0to90(StVector v, StVector v2)
        {
            double angle = StVector.AngleBetween(v, v2);
            if (angle < 0.0)
            {
                angle += 180.0;
            }
            if (angle > 90.0)
            {
                angle = 180.0 - angle;
            }
            return angle;
        }

        public static StVector Add(StVector vector1, StVector vector2)
        {
            return new StVector(vector1.xComponent + vector2.xComponent, vector1.yComponent + vector2.yComponent);
        }

        public static StPoint Add(StVector vector, StPoint point)
        {
            return new StPoint(point.XCoord + vector.xComponent, point.YCoord + vector.yComponent);
        }

        /// <summary>
        /// Atan2(cross, dot) gives the signed angle from vector1 to vector2 in degrees, from -180
        /// to 180. For (1,0) and (0,1) the cross is 1 and the dot is 0, so the result is 90. If
        /// either vector is zero, Atan2(0,0) returns 0.
        /// </summary>
        public static double AngleBetween(StVector vector1, StVector vector2)
        {
            return Math.Atan2(vector1.xComponent * vector2.yComponent - vector2.xComponent * vector1.yComponent, vector1.xComponent * vector2.xComponent + vector1.yComponent * vector2.yComponent) * (180.0 / Math.PI);
        }

        public static double CrossProduct(StVector vector1, StVector vector2)
        {
            return vector1.xComponent * vector2.yComponent - vector1.yComponent * vector2.xComponent;
        }

        /// <summary>
        /// Same formula as CrossProduct: the z-component of the 3D cross product.
        /// </summary>
        public static double Determinant(StVector vector1, StVector vector2)
        {
            return vector1.xComponent * vector2.yComponent - vector1.yComponent * vector2.xComponent;
        }

        /// <summary>
        /// Multiplies by the reciprocal, so a zero scalar gives infinite or NaN components instead
        /// of an exception.
        /// </summary>
        public static StVector Divide(StVector vector, double scalar)
        {
            return vector * (1.0 / scalar);
        }

        /// <summary>
        /// double.Equals treats NaN as equal to NaN, unlike operator ==, which uses == and returns
        /// false for NaN components.
        /// </summary>
        public static bool Equals(StVector vector1, StVector vector2)
        {
            return vector1.X.Equals(vector2.X) && vector1.Y.Equals(vector2.Y);
        }

        public static explicit operator StPoint(StVector vector)
        {
            return new StPoint(vector.xComponent, vector.yComponent);
        }

        /// <summary>
        /// Signs are dropped: (-3,4) becomes a size of (3,4).
        /// </summary>
        public static explicit operator StSize(StVector vector)
        {
            return new StSize(Math.Abs(vector.xComponent), Math.Abs(vector.yComponent));
        }

        public static StVector Multiply(StVector vector, double scalar)
        {
            return new StVector(vector.xComponent * scalar, vector.yComponent * scalar);
        }

        public static StVector Multiply(double scalar, StVector vector)
        {
            return new StVector(vector.xComponent * scalar, vector.yComponent * scalar);
        }

        /// <summary>
        /// Dot product, identical to the vector-times-vector operator.
        /// </summary>
        public static double Multiply(StVector vector1, StVector vector2)
        {
            return vector1.xComponent * vector2.xComponent + vector1.yComponent * vector2.yComponent;
        }

        public static StVector operator -(StVector vector)
        {
            return new StVector(-vector.xComponent, -vector.yComponent);
        }

        public static StVector operator -(StVector vector1, StVector vector2)
        {
            return new StVector(vector1.xComponent - vector2.xComponent, vector1.yComponent - vector2.yComponent);
        }

        public static bool operator !=(StVector vector1, StVector vector2)
        {
            return !(vector1 == vector2);
        }

        public static StVector operator *(StVector vector, double scalar)
        {
            return new StVector(vector.xComponent * scalar, vector.yComponent * scalar);
        }

        public static StVector operator *(double scalar, StVector vector)
        {
            return new StVector(vector.xComponent * scalar, vector.yComponent * scalar);
        }

        public static double operator *(StVector vector1, StVector vector2)
        {
            return vector1.xComponent * vector2.xComponent + vector1.yComponent * vector2.yComponent;
        }

        public static StVector operator /(StVector vector, double scalar)
        {
            return vector * (1.0 / scalar);
        }

        public static StVector operator +(StVector vector1, StVector vector2)
        {
            return new StVector(vector1.xComponent + vector2.xComponent, vector1.yComponent + vector2.yComponent);
        }

        /// <summary>
        /// Only vector-plus-point is defined here, and it yields a point offset by the vector.
        /// </summary>
        public static StPoint operator +(StVector vector, StPoint point)
        {
            return new StPoint(point.XCoord + vector.xComponent, point.YCoord + vector.yComponent);
        }

        public static bool operator ==(StVector vector1, StVector vector2)
        {
            return vector1.X == vector2.X && vector1.Y == vector2.Y;
        }

        public static StVector Subtract(StVector vector1, StVector vector2)
        {
            return new StVector(vector1.xComponent - vector2.xComponent, vector1.yComponent - vector2.yComponent);
        }

        /// <summary>
        /// Signed angle from +X to this vector: (0,-1) gives -90.
        /// </summary>
        public double AngleWithXaxisDegr()
        {
            return StVector.AngleBetween(new StVector(1.0, 0.0), this);
        }

        /// <summary>
        /// Signed angle from +Y to this vector: (1,0) gives Atan2(-1,0), which is -90.
        /// </summary>
        public double AngleWithYaxisDegr()
        {
            return StVector.AngleBetween(new StVector(0.0, 1.0), this);
        }

        public override bool Equals(object o)
        {
            bool result;
            // The is test already fails for null. A boxed StVector is unboxed and compared through
            // the static Equals.
            if (o != null && o is StVector)
            {
                result = StVector.Equals(this, (StVector)o);
            }
            else
            {
                result = false;
            }
            return result;
        }

        public bool Equals(StVector value)
        {
            return StVector.Equals(this, value);
        }

        /// <summary>
        /// XOR of the component hashes keeps equal vectors hashing alike, but swapped components
        /// such as (a,b) and (b,a) collide.
        /// </summary>
        public override int GetHashCode()
        {
            int xHash = this.X.GetHashCode();
            int yHash = this.Y.GetHashCode();
            return xHash ^ yHash;
        }

        /// <summary>
        /// Swaps the components and negates the new Y: (1,0) becomes (0,-1).
        /// </summary>
        public StVector GetPerpendicular()
        {
            return new StVector(this.Y, -this.X);
        }

        /// <summary>
        /// Flips the perpendicular so its X is not negative: (2,-3) gives (-3,-2), then (3,2). When
        /// this.Y is 0, the perpendicular's X is zero and no flip happens.
        /// </summary>
        public StVector GetPerpendicularWithPositiveX()
        {
            StVector perpendicular = this.GetPerpendicular();
            if (perpendicular.X < 0.0)
            {
                return -perpendicular;
            }
            return perpendicular;
        }

        /// <summary>
        /// Scales the whole vector so the chosen component's magnitude equals dLength, keeping its
        /// sign and direction. (2,-6) with the X component and dLength 1 gives (1,-3). A zero
        /// chosen component divides by zero.
        /// </summary>
        public StVector GetVectorWithComponentLength(double dLength, bool bIsXcomponent)
        {
            double componentLength = bIsXcomponent ? Math.Abs(this.X) : Math.Abs(this.Y);
            return this / componentLength * dLength;
        }

        /// <summary>
        /// X is chosen only when it is strictly larger, so (3,-3) scales by Y.
        /// </summary>
        public StVector GetVectorWithLargestComponentLength(double dLength)
        {
            return this.GetVectorWithComponentLength(dLength, Math.Abs(this.X) > Math.Abs(this.Y));
        }

        /// <summary>
        /// A zero-length vector is returned unchanged because Normalize would turn it into NaN. The
        /// struct copy is normalized, so this instance is untouched.
        /// </summary>
        public StVector GetVectorWithLength(double dLength)
        {
            if (this.Length == 0.0)
            {
                return this;
            }
            StVector vector = this;
            vector.Normalize();
            vector *= dLength;
            return vector;
        }

        public StVector GetVectorWithXlength(double dLength)
        {
            return this.GetVectorWithComponentLength(dLength, true);
        }

        public StVector GetVectorWithYlength(double dLength)
        {
            return this.GetVectorWithComponentLength(dLength, false);
        }

        /// <summary>
        /// Ties count as not X, so MainDirectionValue returns the signed Y for (2,2).
        /// </summary>
        public bool IsMainDirectionInX()
        {
            return Math.Abs(this.X) > Math.Abs(this.Y);
        }

        public double MainDirectionValue()
        {
            if (!this.IsMainDirectionInX())
            {
                return this.Y;
            }
            return this.X;
        }

        public void Negate()
        {
            this.xComponent = -this.xComponent;
            this.yComponent = -this.yComponent;
        }

        /// <summary>
        /// Dividing first by the largest absolute component brings both components to at most 1 in
        /// magnitude, which keeps the squares in Length from overflowing or underflowing. Dividing
        /// by the length then makes the vector a unit vector. For (3,4) the steps are (0.75,1),
        /// then a length of 1.25, then (0.6,0.8). A zero vector yields NaN components.
        /// </summary>
        public void Normalize()
        {
            this /= Math.Max(Math.Abs(this.xComponent), Math.Abs(this.yComponent));
            this /= this.Length;
        }

        /// <summary>
        /// The copy is negated when the relevant component points the other way. Top means negative
        /// Y, which matches ToRelativePosition. A zero component and any other enum value leave the
        /// copy as it is.
        /// </summary>
        public StVector PointTowards(SuRelativePosition eValue)
        {
            StVector result = this;
            if (eValue == SuRelativePosition.Top)
            {
                if (result.Y > 0.0)
                {
                    result.Negate();
                }
            }
            else if (eValue == SuRelativePosition.Bottom)
            {
                if (result.Y < 0.0)
                {
                    result.Negate();
                }
            }
            else if (eValue == SuRelativePosition.Left)
            {
                if (result.X > 0.0)
                {
                    result.Negate();
                }
            }
            else if (eValue == SuRelativePosition.Right)
            {
                if (result.X < 0.0)
                {
                    result.Negate();
                }
            }
            return result;
        }

        public StVector Rotate(double dAngleDegrees)
        {
            // Converts degrees to radians through SuConvertUnits, then rotates.
            return this.RotateRadians(SuConvertUnits.DegreesToRadians(dAngleDegrees));
        }

        /// <summary>
        /// Standard rotation matrix: a positive angle turns +X toward +Y. Rotating (1,0) by 90
        /// degrees gives roughly (6e-17, 1), not an exact 0.
        /// </summary>
        public StVector RotateRadians(double dAngleRadians)
        {
            double cos = Math.Cos(dAngleRadians);
            double sin = Math.Sin(dAngleRadians);
            return new StVector(cos * this.X - sin * this.Y, sin * this.X + cos * this.Y);
        }

        public StVector Round()
        {
            // Math.Round defaults to rounding half to even, so (2.5,3.5) becomes (2,4).
            return new StVector(Math.Round(this.X), Math.Round(this.Y));
        }

        public SuRelativePosition ToRelativePosition()
        {
            SuRelativePosition result;
            // The dominant axis picks the side, and ties go to the Y branch. Negative Y maps to
            // Top.
            if (Math.Abs(this.X) > Math.Abs(this.Y))
            {
                result = this.X < 0.0 ? SuRelativePosition.Left : SuRelativePosition.Right;
            }
            else
            {
                result = this.Y < 0.0 ? SuRelativePosition.Top : SuRelativePosition.Bottom;
            }
            // A vector more than 30 degrees away from the chosen position's direction vector, in
            // either rotational direction, throws. A zero vector reaches Bottom, and Atan2(0,0)
            // gives an angle of 0, so it never throws.
            if (Math.Abs(StVector.AngleBetween(result.GetDirectionVector(), this)) > 30.0)
            {
                throw new SuInvalidTransformException();
            }
            return result;
        }

        /// <summary>
        /// Internal, so code elsewhere in the assembly can read and write the components directly.
        /// The X and Y properties wrap these two fields.
        /// </summary>
        internal double xComponent;

        internal double yComponent;
    }
}
