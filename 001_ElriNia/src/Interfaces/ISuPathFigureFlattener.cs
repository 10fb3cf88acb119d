/*
 * Contract that builds a path figure from another figure and a flattening-error value.
 */
namespace ElriNia.Interfaces
{
    public interface ISuPathFigureFlattener
    {
        SuPathFigure CreateFlattenedPathFigure(SuPathFigure figure, double flatteningError);
    }
}
