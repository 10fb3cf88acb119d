/*
 * Holds two or three numeric coordinates plus a spatial location that is either given at
 * construction or derived later. The coordinates are fixed once built, while Location and IsReady
 * change together through Resolve. TryInterpolate uses SharesCoordinates to pick two list entries
 * that match this one on all but one coordinate. It then places this solver between their
 * locations in proportion to their coordinate sums. IntersectsRange is a separate interval test on
 * the coordinates.
 */
using System;
using System.Collections.Generic;
using ElriNia;

namespace Geometry.Solving
{
    internal class BracketSolver
    {
        private bool isReady;
        private StPoint location;

        /// <summary>
        /// Set only by the private constructor, which the other constructors call with 2 or 3.
        /// </summary>
        private readonly int dimension;
        private readonly double firstCoordinate;
        private readonly double secondCoordinate;
        private readonly double thirdCoordinate;

        internal BracketSolver(double first, double second) : this(first, second, 0.0, 2) { }

        internal BracketSolver(double first, double second, double third) : this(first, second, third, 3) { }

        /// <summary>
        /// Chaining assigns the coordinates first; Resolve then marks the solver ready at the given
        /// location.
        /// </summary>
        internal BracketSolver(StPoint location, double first, double second) : this(first, second)
        {
            Resolve(location);
        }

        internal BracketSolver(StPoint location, double first, double second, double third) : this(first, second, third)
        {
            Resolve(location);
        }

        private BracketSolver(double first, double second, double third, int dimension)
        {
            firstCoordinate = first;
            secondCoordinate = second;
            thirdCoordinate = third;
            this.dimension = dimension;
        }

        internal bool IsReady
        {
            get
            {
                return isReady;
            }
            private set
            {
                isReady = value;
            }
        }

        internal StPoint Location
        {
            get
            {
                return location;
            }
            private set
            {
                location = value;
            }
        }

        internal int GetDimension()
        {
            return dimension;
        }

        internal double FirstCoordinate
        {
            get
            {
                return firstCoordinate;
            }
        }

        internal double SecondCoordinate
        {
            get
            {
                return secondCoordinate;
            }
        }

        internal double ThirdCoordinate
        {
            get
            {
                return thirdCoordinate;
            }
        }

        /// <summary>
        /// Sums the coordinates the dimension uses, e.g. (1, 2) gives 3 and (1, 2, 4) gives 7;
        /// TryInterpolate interpolates along this value.
        /// </summary>
        private double GetCoordinateSum()
        {
            switch (GetDimension())
            {
                case 1:
                    return FirstCoordinate;
                case 2:
                    return FirstCoordinate + SecondCoordinate;
                case 3:
                    return FirstCoordinate + SecondCoordinate + ThirdCoordinate;
                default:
                    return 0.0;
            }
        }

        /// <summary>
        /// Counts how many of the other solver's coordinates have an exactly equal value among this
        /// solver's, and reports whether that count reaches the tolerance, which acts as a minimum
        /// match count. This solver's dimension decides how many values are taken from each side.
        /// </summary>
        internal bool SharesCoordinates(BracketSolver other, int tolerance)
        {
            List<double> otherValues;
            if (GetDimension() == 3)
            {
                otherValues = new List<double>();
                otherValues.Add(other.FirstCoordinate);
                otherValues.Add(other.SecondCoordinate);
                otherValues.Add(other.ThirdCoordinate);
            }
            else
            {
                otherValues = new List<double>();
                otherValues.Add(other.FirstCoordinate);
                otherValues.Add(other.SecondCoordinate);
            }

            List<double> ownValues;
            if (GetDimension() != 3)
            {
                ownValues = new List<double>();
                ownValues.Add(FirstCoordinate);
                ownValues.Add(SecondCoordinate);
            }
            else
            {
                ownValues = new List<double>();
                ownValues.Add(FirstCoordinate);
                ownValues.Add(SecondCoordinate);
                ownValues.Add(ThirdCoordinate);
            }

            int num = 0;
            foreach (double current in otherValues)
            {
                bool flag = false;
                foreach (double current2 in ownValues)
                {
                    // A difference of at most 0.0 means exact equality; NaN never matches.
                    if (Math.Abs(current - current2) <= 0.0)
                    {
                        flag = true;
                        break;
                    }
                }
                if (flag)
                {
                    num++;
                    // Each own value can be matched only once, so other (2, 2) against own (2, 5)
                    // counts 1, not 2.
                    ownValues.Remove(current);
                }
            }
            return num >= tolerance;
        }

        /// <summary>
        /// The first entry matching in at least dimension − 1 coordinates becomes lower, and the
        /// next different one becomes upper. With fewer than two matches it returns false and
        /// leaves Location unchanged.
        /// </summary>
        internal bool TryInterpolate(List<BracketSolver> list)
        {
            BracketSolver lower = null;
            BracketSolver upper = null;
            foreach (BracketSolver current in list)
            {
                if (SharesCoordinates(current, GetDimension() - 1))
                {
                    if (lower == null)
                    {
                        lower = current;
                    }
                    else if (lower != current)
                    {
                        upper = current;
                    }
                }
                if (lower != null && upper != null)
                {
                    break;
                }
            }
            bool result;
            if (lower == null || upper == null)
            {
                result = false;
            }
            else
            {
                // Example: lower sum 2, upper sum 6 and own sum 3 give ratio 0.25, a quarter of
                // the way from lower to upper; sums outside that span extrapolate, and equal sums
                // give an infinite or NaN ratio.
                double sumRange = upper.GetCoordinateSum() - lower.GetCoordinateSum();
                double sumOffset = this.GetCoordinateSum() - lower.GetCoordinateSum();
                double ratio = sumOffset / sumRange;
                StVector step = upper.Location - lower.Location;
                step *= ratio;
                Resolve(lower.Location + step);
                result = true;
            }
            return result;
        }

        /// <summary>
        /// True when any used coordinate lies outside near..far inclusive: near 0 and far 10 with
        /// (5, 12) give true, and (5, 10) gives false.
        /// </summary>
        internal bool IntersectsRange(double nearRange, double farRange)
        {
            if (FirstCoordinate < nearRange || FirstCoordinate > farRange)
            {
                return true;
            }
            if (SecondCoordinate < nearRange || SecondCoordinate > farRange)
            {
                return true;
            }
            // The third value is tested only for dimension 3.
            if (GetDimension() != 3)
            {
                return false;
            }
            return ThirdCoordinate < nearRange || ThirdCoordinate > farRange;
        }

        internal void Resolve(StPoint newPoint)
        {
            Location = newPoint;
            IsReady = true;
        }
    }
}
