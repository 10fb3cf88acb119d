namespace LanmeTra 
{
    ///<summary cat="Categories.Manual">
    /// Generic interface of the matrix which allows to visualize matrixes of different typs in the GUI
    ///</summary>
    public interface ISuMatrix
    {
        /// <summary>
        /// Copies a region of this matrix, starting at the given pixel origin, into the supplied
        /// matrix; the bool reports whether the copy succeeded.
        /// </summary>
        bool CopyDataPartialTo(SuMatrix matPartial, int originXpix, int originYpix);
        int GetWidth();
        int GetHeight();
    }
} //namespace LanmeTra
