
/*
 * Holds a fixed set of nine points of a box: four corners, top, bottom, left, right and center. It
 * can look up a point by SuAnchorPoint and build edge lines and a quadrangle from the corners. All
 * points are set once by the constructor, and a default instance has default points everywhere.
 */
namespace ElriNia;

public struct StAnchorPointBox
{
    private readonly StPoint _bottom;
    private readonly StPoint _bottomLeft;
    private readonly StPoint _bottomRight;
    private readonly StPoint _center;
    private readonly StPoint _left;
    private readonly StPoint _right;
    private readonly StPoint _top;
    private readonly StPoint _topLeft;
    private readonly StPoint _topRight;

    /// <summary>
    /// The parameters take the corners first, then top, bottom, left, right and center, which
    /// differs from the field order, so callers must follow the parameter order.
    /// </summary>
    public StAnchorPointBox(
        StPoint topLeft,
        StPoint topRight,
        StPoint bottomLeft,
        StPoint bottomRight,
        StPoint top,
        StPoint bottom,
        StPoint left,
        StPoint right,
        StPoint center)
    {
        _topLeft = topLeft;
        _topRight = topRight;
        _bottomLeft = bottomLeft;
        _bottomRight = bottomRight;
        _top = top;
        _bottom = bottom;
        _left = left;
        _right = right;
        _center = center;
    }

    public StPoint Bottom
    {
        get => _bottom;
    }

    public StPoint BottomLeft
    {
        get => _bottomLeft;
    }

    public StPoint BottomRight
    {
        get => _bottomRight;
    }

    public StPoint Center
    {
        get => _center;
    }

    public StPoint Left
    {
        get => _left;
    }

    public StPoint Right
    {
        get => _right;
    }

    public StPoint Top
    {
        get => _top;
    }

    public StPoint TopLeft
    {
        get => _topLeft;
    }

    public StPoint TopRight
    {
        get => _topRight;
    }

    /// <summary>
    /// Maps each of the nine SuAnchorPoint values to its stored point; any other value falls back
    /// to the center instead of failing.
    /// </summary>
    public StPoint Get(SuAnchorPoint anchorPoint)
    {
        switch (anchorPoint)
        {
            case SuAnchorPoint.TopLeft:
                return _topLeft;
            case SuAnchorPoint.TopCenter:
                return _top;
            case SuAnchorPoint.TopRight:
                return _topRight;

            case SuAnchorPoint.CenterLeft:
                return _left;
            case SuAnchorPoint.Center:
                return _center;
            case SuAnchorPoint.CenterRight:
                return _right;

            case SuAnchorPoint.BottomLeft:
                return _bottomLeft;
            case SuAnchorPoint.BottomCenter:
                return _bottom;
            case SuAnchorPoint.BottomRight:
                return _bottomRight;

            default:
                return _center;
        }
    }

    /// <summary>
    /// The top and bottom edges run from left to right, and the left and right edges run from top
    /// to bottom.
    /// </summary>
    public StLine GetCornerLineBottom()
    {
        return new StLine(BottomLeft, BottomRight);
    }

    public StLine GetCornerLineLeft()
    {
        return new StLine(TopLeft, BottomLeft);
    }

    public StLine GetCornerLineRight()
    {
        return new StLine(TopRight, BottomRight);
    }

    public StLine GetCornerLineTop()
    {
        return new StLine(TopLeft, TopRight);
    }

    /// <summary>
    /// The corners are passed in row order (top-left, top-right, then bottom-left, bottom-right),
    /// not in order around the box.
    /// </summary>
    public StQuadrangle GetCornersAsQuadrangle()
    {
        return new StQuadrangle(
            _topLeft,
            _topRight,
            _bottomLeft,
            _bottomRight);
    }
}
