using System.Runtime.CompilerServices;
using ElriNia;

namespace Geometry.Markers;

/// <summary>
/// Mutable value type: assigning it or reading it through a property copies it, so setting a field
/// on a copy leaves the original unchanged.
/// </summary>
internal struct OriginOffset
{
    private double _offsetX;
    private double _offsetY;
    private StPoint _origin;

    /// <summary>
    /// Offsets are stored apart from the origin and are not added to it here.
    /// </summary>
    public double OffsetX
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get => _offsetX;
        [MethodImpl(MethodImplOptions.NoInlining)]
        set => _offsetX = value;
    }

    public double OffsetY
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get => _offsetY;
        [MethodImpl(MethodImplOptions.NoInlining)]
        set => _offsetY = value;
    }

    public StPoint Origin
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get => _origin;
        [MethodImpl(MethodImplOptions.NoInlining)]
        set => _origin = value;
    }
}
