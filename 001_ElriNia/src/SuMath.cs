using System;

namespace ElriNia
{
    /// <summary>
    /// 수학 유틸
    /// </summary>
    public static class SuMath
    {
        /// <summary>
        /// 세제곱근으로
        /// </summary>
        /// <param name="b"></param>
        /// <returns></returns>
        internal static double CubeRoot(double b)
        {
            // Math.Pow returns NaN for a negative base with a fractional exponent, so negatives
            // take the root of the magnitude and restore the sign: -8 gives -2.
            if (b >= 0.0)
            {
                return Math.Pow(b, 0.3333333333333333);
            }

            return -Math.Pow(-b, 0.3333333333333333);
        }




        /// <summary>
        /// 라운드값
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static double RoundWithConvertedDecimalValues(this double value)
        {
            // Decimal rounding defaults to banker's rounding, so 2.5 gives 2 and 3.5 gives 4;
            // values beyond decimal range throw OverflowException.
            return (double)Math.Round((decimal)value);
        }




    }
}
