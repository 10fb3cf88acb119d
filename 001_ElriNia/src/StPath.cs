/*
 * Holds a path's figures in a single list that FigureLst returns directly, not as a copy.
 */
using System.Collections.Generic;

namespace ElriNia
{
    public class StPath
    {
        private List<StFigure> _figLst = new List<StFigure>();
        public List<StFigure> FigureLst => _figLst;
    }
}
