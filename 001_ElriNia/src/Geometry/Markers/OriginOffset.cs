/*
 * A mutable value holding an origin point and separate x and y offsets; it only stores them and
 * applies nothing itself.
 */
using ElriNia;

namespace Geometry.Markers;

internal struct OriginOffset
{
    private double _offsetX;
    private double _offsetY;
    private StPoint _origin;

    public double OffsetX
    {
        get => _offsetX;
        set => _offsetX = value;
    }

    public double OffsetY
    {
        get => _offsetY;
        set => _offsetY = value;
    }

    public StPoint Origin
    {
        get => _origin;
        set => _origin = value;
    }
}
