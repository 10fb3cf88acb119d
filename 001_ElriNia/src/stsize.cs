using System.Runtime.CompilerServices;

namespace ElriNia
{
    public struct StSize
    {
        /// <summary>
        /// Filled by the static constructor with negative-infinity fields, never by the validating
        /// instance constructor.
        /// </summary>
        static readonly StSize EmptyValue;
        internal double HeightValue;
        internal double WidthValue;

        [MethodImpl(MethodImplOptions.NoInlining)]
        static StSize CreateEmpty()
        {
            StSize size;
            size.HeightValue = double.NegativeInfinity;
            size.WidthValue = double.NegativeInfinity;
            return size;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StSize(double width, double height)
        {
            // Negative sizes are rejected, so only Empty can hold a negative width; IsEmpty
            // depends on this.
            if (width < 0.0) throw new System.ArgumentException();
            if (height < 0.0) throw new System.ArgumentException();
            HeightValue = height;
            WidthValue = width;
        }

        public static StSize Empty
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => EmptyValue;
        }

        public double Height
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => HeightValue;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // An empty size cannot be changed in place, so it never becomes half-valid.
                if (IsEmpty) throw new System.InvalidOperationException();
                if (value < 0.0) throw new System.ArgumentException();
                HeightValue = value;
            }
        }

        public bool IsEmpty
        {
            // Only the width is checked; the constructor and setters keep it non-negative for
            // every size except Empty.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => WidthValue < 0.0;
        }

        public double Width
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => WidthValue;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (IsEmpty) throw new System.InvalidOperationException();
                if (value < 0.0) throw new System.ArgumentException();
                WidthValue = value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Equals(StSize size1, StSize size2)
        {
            // All empty sizes compare equal. Otherwise a double comparison with Equals is used,
            // where NaN equals NaN.
            if (!size1.IsEmpty)
            {
                if (!size1.Width.Equals(size2.Width)) return false;
                return size1.Height.Equals(size2.Height);
            }

            return size2.IsEmpty;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static explicit operator StPoint(StSize size)
        {
            // Empty converts to a point with two negative-infinity coordinates.
            return new StPoint(size.WidthValue, size.HeightValue);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static explicit operator StVector(StSize size)
        {
            return new StVector(size.WidthValue, size.HeightValue);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool operator !=(StSize size1, StSize size2)
        {
            return !(size1 == size2);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool operator ==(StSize size1, StSize size2)
        {
            // This uses ==, unlike Equals: Empty still equals Empty here because -infinity ==
            // -infinity, but NaN fields would not compare equal.
            return size1.Width == size2.Width && size1.Height == size2.Height;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool Equals(object o)
        {
            if (o == null || !(o is StSize)) return false;
            return Equals(this, (StSize) o);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Equals(StSize value)
        {
            return Equals(this, value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int GetHashCode()
        {
            // Matches Equals, where all empty sizes are equal. Example: Width 2, Height 2 hashes
            // to 0, since equal hashes XOR to zero.
            if (IsEmpty) return 0;
            return Width.GetHashCode() ^ Height.GetHashCode();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static StSize()
        {
            EmptyValue = CreateEmpty();
        }
    }
}
