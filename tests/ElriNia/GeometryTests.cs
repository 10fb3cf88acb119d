/*
 * Exercises the geometry value types with xUnit: points, vectors and sizes, relative and corner
 * positions, rectangles, quadrangles, anchor boxes and line segments. Each test builds small
 * values with round coordinates so every expected result can be worked out by hand. Where
 * floating-point rounding could creep in, the Near helpers from Approx compare within a tolerance
 * instead of Assert.Equal. No state is shared between the tests.
 */
using System.Collections.Generic;
using System.Linq;
using ElriNia;
using Xunit;
using static Approx;

public class GeometryTests
{
    [Fact]
    public void PointVectorAndSizeMaths()
    {
        var a = new StPoint(1, 2);
        var b = new StPoint(4, 6);
        // b - a is (3, 4), so the length is 5 by the 3-4-5 triangle, and adding v back to a lands
        // exactly on b.
        StVector v = b - a;
        Assert.Equal(5.0, v.Length);
        Assert.Equal(b, a + v);
        Assert.Equal(5.0, a.DistanceTo(b));
        Near(90.0, StVector.AngleBetween(new StVector(1, 0), new StVector(0, 1)));
        // The two vectors are 180 degrees apart, yet the expected value is 0, so this angle is
        // folded into the 0 to 90 range.
        Near(0.0, StVector.AbsAngleBetweenFrom0to90(new StVector(1, 0), new StVector(-1, 0)));
        // (-3, sqrt 3) points at 150 degrees from the x axis, and folding 150 into 0 to 90 gives
        // 180 - 150 = 30.
        Near(30.0, StVector.AbsAngleBetweenFrom0to90(new StVector(1, 0), new StVector(-3, 1.7320508075688772)));
        // Turning (1, 0) by a positive 90 gives (0, 1), so positive angles turn the x axis towards
        // the y axis.
        Near(new StPoint(0, 1), (StPoint)new StVector(1, 0).Rotate(90));
        Assert.Equal(new StSize(3, 4), (StSize)v);
    }

    [Fact]
    public void RelativePositionsAndDirections()
    {
        Assert.Equal(SuRelativePosition.Bottom, SuRelativePosition.Top.GetOpposite());
        // (5, 1) lies mostly along +x and maps to Right.
        Assert.Equal(SuRelativePosition.Right, new StVector(5, 1).ToRelativePosition());
        SuRelativeCornerPosition corner = SuRelativePosition.Top.Combine(SuRelativePosition.Left);
        corner.Break(out SuRelativePosition horizontal, out SuRelativePosition vertical);
        // Break hands back the horizontal part first, although Combine was called with the
        // vertical part first.
        Assert.Equal((SuRelativePosition.Left, SuRelativePosition.Top), (horizontal, vertical));
        Assert.True(SuRelativePosition.Top.IsAdjacent(SuRelativePosition.Left));
        Assert.False(SuRelativePosition.Top.IsAdjacent(SuRelativePosition.Bottom));
    }

    [Fact]
    public void RectsUniteIntersectAndContain()
    {
        // The corners are given in reverse order, but the rectangle still comes out with origin
        // (0, 0) and size 10 by 10.
        var r = new StRect(new StPoint(10, 10), new StPoint(0, 0));
        Assert.Equal(new StRect(0, 0, 10, 10), r);
        // (10, 5) lies on the right edge and still counts as contained, so the edges are
        // inclusive.
        Assert.True(r.Contains(new StPoint(10, 5)));
        // On each axis [0, 10] overlaps [5, 25] in [5, 10], which gives origin (5, 5) and size 5
        // by 5.
        Assert.Equal(new StRect(5, 5, 5, 5), StRect.Intersect(r, new StRect(5, 5, 20, 20)));
        Assert.True(StRect.Intersect(r, new StRect(20, 20, 1, 1)).IsEmpty);
        // The union spans 0 to 25 on both axes, because the second rectangle reaches 5 + 20 = 25.
        Assert.Equal(new StRect(0, 0, 25, 25), StRect.Union(r, new StRect(5, 5, 20, 20)));
        // The line at y = 5 runs from x = -5 to x = 15, so it crosses the left edge and the right
        // edge, which gives two points.
        Assert.Equal(2, r.Intersect(new StLine(new StPoint(-5, 5), new StPoint(15, 5)), true).Count);
    }

    [Fact]
    public void QuadranglesClipAndFindTheirCentre()
    {
        var q = new StQuadrangle(new StRect(0, 0, 10, 20));
        Assert.Equal(new StRect(0, 0, 10, 20), q.GetOuterRect());
        // The diagonals of a 10 by 20 rectangle cross at its centre, (5, 10).
        Near(new StPoint(5, 10), q.GetDiagonalsIntersection().Value);
        Assert.True(q.Contains(new StPoint(5, 5)));
        Assert.False(q.Contains(new StPoint(11, 5)));
        // On this 20-high quadrangle, ClipBottom(5) leaves a height of 5.
        Near(5.0, q.ClipBottom(5).GetHeight());
    }

    [Fact]
    public void AnchorBoxReturnsEachNamedAnchor()
    {
        // The asserts fix the argument order: the first two points give the top corner line, the
        // second point is top-right, the sixth is bottom-centre, the seventh is centre-left and
        // the ninth is the centre.
        var box = new StAnchorPointBox(new StPoint(0, 0), new StPoint(2, 0), new StPoint(0, 2), new StPoint(2, 2),
            new StPoint(1, 0), new StPoint(1, 2), new StPoint(0, 1), new StPoint(2, 1), new StPoint(1, 1));
        Assert.Equal(new StPoint(2, 0), box.Get(SuAnchorPoint.TopRight));
        Assert.Equal(new StPoint(1, 2), box.Get(SuAnchorPoint.BottomCenter));
        Assert.Equal(new StPoint(0, 1), box.Get(SuAnchorPoint.CenterLeft));
        // 42 is not a named anchor and falls back to the ninth, centre point.
        Assert.Equal(new StPoint(1, 1), box.Get((SuAnchorPoint)42));
        Assert.Equal(new StLine(new StPoint(0, 0), new StPoint(2, 0)), box.GetCornerLineTop());
    }

    [Fact]
    public void LinesIntersectAndBreak()
    {
        var horizontal = new StLine(new StPoint(0, 0), new StPoint(10, 0));
        var vertical = new StLine(new StPoint(5, -5), new StPoint(5, 5));
        Near(new StPoint(5, 0), horizontal.Intersect(vertical, true).Value);
        // The line at x = 20 lies beyond the end of the segment. With true the result is null;
        // with false a crossing point is still returned.
        Assert.Null(horizontal.Intersect(new StLine(new StPoint(20, -5), new StPoint(20, 5)), true));
        Assert.NotNull(horizontal.Intersect(new StLine(new StPoint(20, -5), new StPoint(20, 5)), false));
        Near(new StPoint(2.5, 0), horizontal.GetPosition(0.25));
        // The rectangle spans x = 2 to 6, so the line is cut at 2 and 6 into three pieces ending
        // at 2, 6 and 10.
        List<StSegment> pieces = horizontal.BreakAtIntersections(new StRect(2, -1, 4, 2), 1e-9);
        Assert.Equal(new[] { 2.0, 6.0, 10.0 }, pieces.Select(p => ((StLine)p).PntLast.X));
        // Breaking only at 0 and 1, the two ends, yields the line itself as the single piece.
        Assert.Equal(horizontal, Assert.Single(horizontal.BreakAtTvalues(new[] { 0.0, 1.0 })));
    }
}
