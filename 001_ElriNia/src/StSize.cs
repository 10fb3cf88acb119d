
/*
 * Holds a non-negative width and height, with a distinct Empty value that stores negative infinity
 * in both fields. The constructor and setters reject negative input, and the setters refuse to
 * change Empty, so public members cannot produce an empty size except through Empty;
 * default(StSize) is 0 by 0 and is not empty.
 */
namespace ElriNia
{
    public struct StSize
    {
        /// <summary>
        /// Set once by the static constructor from CreateEmpty.
        /// </summary>
        static readonly StSize EmptyValue;
        internal double HeightValue;
        internal double WidthValue;

        /// <summary>
        /// Builds the Empty marker by writing the fields directly, which bypasses the constructor's
        /// non-negative check.
        /// </summary>
        static StSize CreateEmpty()
        {
            StSize size;
            size.HeightValue = double.NegativeInfinity;
            size.WidthValue = double.NegativeInfinity;
            return size;
        }

        public StSize(double width, double height)
        {
            if (width < 0.0) throw new System.ArgumentException();
            if (height < 0.0) throw new System.ArgumentException();
            HeightValue = height;
            WidthValue = width;
        }

        public static StSize Empty
        {
            get => EmptyValue;
        }

        public double Height
        {
            get => HeightValue;
            set
            {
                if (IsEmpty) throw new System.InvalidOperationException();
                if (value < 0.0) throw new System.ArgumentException();
                HeightValue = value;
            }
        }

        public bool IsEmpty
        {
            // Only the width is tested; Empty's negative infinite width is the marker.
            get => WidthValue < 0.0;
        }

        public double Width
        {
            get => WidthValue;
            set
            {
                if (IsEmpty) throw new System.InvalidOperationException();
                if (value < 0.0) throw new System.ArgumentException();
                WidthValue = value;
            }
        }

        /// <summary>
        /// Two empty sizes are equal; a non-empty size equals another only when both dimensions
        /// match through double.Equals, which, unlike ==, treats NaN as equal to NaN.
        /// </summary>
        public static bool Equals(StSize size1, StSize size2)
        {
            if (!size1.IsEmpty)
            {
                if (!size1.Width.Equals(size2.Width)) return false;
                return size1.Height.Equals(size2.Height);
            }

            return size2.IsEmpty;
        }

        /// <summary>
        /// Copies the raw fields, so converting Empty yields negative infinite coordinates.
        /// </summary>
        public static explicit operator StPoint(StSize size)
        {
            return new StPoint(size.WidthValue, size.HeightValue);
        }

        public static explicit operator StVector(StSize size)
        {
            return new StVector(size.WidthValue, size.HeightValue);
        }

        public static bool operator !=(StSize size1, StSize size2)
        {
            return !(size1 == size2);
        }

        /// <summary>
        /// Compares the raw dimensions, so two Empty values are also equal, since negative infinity
        /// equals itself.
        /// </summary>
        public static bool operator ==(StSize size1, StSize size2)
        {
            return size1.Width == size2.Width && size1.Height == size2.Height;
        }

        public override bool Equals(object o)
        {
            if (o == null || !(o is StSize)) return false;
            return Equals(this, (StSize) o);
        }

        public bool Equals(StSize value)
        {
            return Equals(this, value);
        }

        public override int GetHashCode()
        {
            // Every empty size hashes to 0, which agrees with empty sizes comparing equal.
            if (IsEmpty) return 0;
            return Width.GetHashCode() ^ Height.GetHashCode();
        }

        static StSize()
        {
            EmptyValue = CreateEmpty();
        }
    }
}
