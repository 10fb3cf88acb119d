
namespace ElriNia
{
    /// <summary>
    /// 벡터유틸
    /// </summary>
    public static class SuVectorUtils
    {
        /// <summary>
        /// 180도 회전후 값 반환
        /// </summary>
        /// <param name="v"></param>
        public static void Rotate180(ref StVector v)
        {
            // Turning by 180 degrees flips both signs, so the turn direction does not matter and
            // Rotate180Neg does the same.
            v.Negate();
        }



        /// <summary>
        /// 180도 회전후 값 반환
        /// </summary>
        /// <param name="v"></param>
        public static void Rotate180Neg(ref StVector v)
        {
            v.Negate();
        }



        /// <summary>
        /// 270도 회전후 값 반환
        /// </summary>
        /// <param name="v"></param>
        public static void Rotate270(ref StVector v)
        {
            // Maps (x, y) to (y, -x), so (1, 0) becomes (0, -1); with Y growing downward that
            // points to Top.
            double x = v.X;
            v.X = v.Y;
            v.Y = -x;
        }



        /// <summary>
        /// 270도 Neg 회전후 값 반환
        /// </summary>
        /// <param name="v"></param>
        public static void Rotate270Neg(ref StVector v)
        {
            // Turning 270 degrees the other way lands where a 90-degree turn does.
            Rotate90(ref v);
        }




        /// <summary>
        /// 90도 회전후 값 반환
        /// </summary>
        /// <param name="v"></param>
        public static void Rotate90(ref StVector v)
        {
            // Maps (x, y) to (-y, x), so (1, 0) becomes (0, 1); applying it after Rotate270
            // restores the vector.
            double x = v.X;
            v.X = 0.0 - v.Y;
            v.Y = x;
        }




        /// <summary>
        /// 90도 Neg 회전후 값 반환
        /// </summary>
        /// <param name="v"></param>
        public static void Rotate90Neg(ref StVector v)
        {
            // Turning 90 degrees the other way lands where a 270-degree turn does.
            Rotate270(ref v);
        }

    }
}
