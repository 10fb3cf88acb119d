namespace SuVisionTraceLib
{
    /* Represents a point in 2d using its x and y "integer" coordinates: top-left origin, downwards and to the right axis */
    public struct SuIntPoint
    {
        /// <summary>
        /// Struct copies by value, so editing a copy leaves the original point unchanged.
        /// </summary>
        public int x;
        public int y;
    }
}
