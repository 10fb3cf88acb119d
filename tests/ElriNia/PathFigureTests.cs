/*
 * Tests the path figure type: building it from a start point with line and Bezier segments,
 * closing, reversing, orientation, splitting against a rectangle or quadrangle, rounding and
 * transforming points, rounding and chamfering corners, and the factory shapes. Square builds the
 * closed fixture that several tests share, and every test works on fresh figures. A new
 * SuTransform is passed wherever a transform is asked for; the transform tests show it to be the
 * identity, so points and segments are read as stored.
 */
using System.Collections.Generic;
using System.Linq;
using ElriNia;
using Xunit;
using static Approx;

public class PathFigureTests
{
    /// <summary>
    /// Starts at (0, 0), runs through (size, 0), (size, size) and (0, size), then closes, so the
    /// square is traversed in that corner order.
    /// </summary>
    private static SuPathFigure Square(double size)
    {
        var figure = new SuPathFigure(new StPoint(0, 0));
        figure.AddVectorSegment(new StPoint(size, 0));
        figure.AddVectorSegment(new StPoint(size, size));
        figure.AddVectorSegment(new StPoint(0, size));
        figure.Close();
        return figure;
    }

    [Fact]
    public void BuildCloseAndListSegments()
    {
        var figure = new SuPathFigure(new StPoint(0, 0));
        Assert.False(figure.HasPathData());
        figure.AddVectorSegment(new StPoint(10, 0));
        figure.AddBezierSegment(new StPoint(15, 0), new StPoint(15, 10), new StPoint(10, 10));
        // One start point, one line end and three Bezier points make five points.
        Assert.Equal(5, figure.GetPntCnt());
        Assert.False(figure.IsClosed);
        // A line back to the start point makes the figure count as closed without any call to
        // Close.
        figure.AddVectorSegment(new StPoint(0, 0));
        Assert.True(figure.IsClosed);
        List<StSegment> segments = figure.CreateSegmentLst(new SuTransform());
        // The segment list follows the order of adding: line, Bezier, then the closing line.
        Assert.Equal(new[] { typeof(StLine), typeof(StBezier), typeof(StLine) }, segments.Select(s => s.GetType()));
        Assert.Equal(new StPoint(0, 0), segments.Last().PntLast);
    }

    [Fact]
    public void ReverseTurnsTheOrientation()
    {
        SuPathFigure square = Square(10);
        // The square runs (0,0), (10,0), (10,10), (0,10), which counts as not clockwise here. Its
        // orientation vector (10, 0) is the first edge.
        Assert.False(square.IsClockWise(new SuTransform()));
        Near(new StPoint(10, 0), (StPoint)square.GetOrientationVector().Value);
        square.Reverse();
        // After Reverse the orientation flips, and the first edge now runs from (0, 0) down to (0,
        // 10).
        Assert.True(square.IsClockWise(new SuTransform()));
        Near(new StPoint(0, 10), (StPoint)square.GetOrientationVector().Value);

        SuPathFigure line = SuPathFigureFactory.CreateLine(new StPoint(1, 1), new StPoint(4, 5));
        // On an open line, Reverse swaps the start point and the end point.
        line.Reverse();
        Assert.Equal(new StPoint(4, 5), line.StartPnt.Value);
        Assert.Equal(new StPoint(1, 1), line.EndPnt.Value);
    }

    [Fact]
    public void OrientationSkipsCoincidentPointsAndStopsAtTheEnd()
    {
        var figure = new SuPathFigure(new StPoint(0, 0));
        figure.AddVectorSegment(new StPoint(5, 0));
        figure.AddVectorSegment(new StPoint(5, 0));
        // Walking back from the end (5, 0), the coincident previous point (5, 0) is skipped and
        // the walk reaches (0, 0), which gives (-5, 0).
        Near(new StPoint(-5, 0), (StPoint)figure.GetOrientationVectorFromSpecificPoint(figure.EndPnt, true).Value);
        // Forward from the middle node only a coincident point follows: the walk ends at the open end.
        Assert.Equal(0.0, figure.GetOrientationVectorFromSpecificPoint(figure.StartPnt.NextMo, false).Value.Length);
    }

    [Fact]
    public void SplitByRectKeepsInsideAndOutsideParts()
    {
        SuPathFigure line = SuPathFigureFactory.CreateLine(new StPoint(0, 5), new StPoint(30, 5));
        // The rectangle spans x = 10 to 20. The line at y = 5 from 0 to 30 therefore yields one
        // inside piece from 10 to 20, plus the two outside pieces on either side of it.
        line.Split(false, new SuTransform(), new StRect(10, 0, 10, 10), out List<SuPathFigure> inside, out List<SuPathFigure> outside);
        Assert.Single(inside);
        Assert.Equal(new StPoint(10, 5), inside[0].StartPnt.Value);
        Assert.Equal(new StPoint(20, 5), inside[0].EndPnt.Value);
        Assert.Equal(2, outside.Count);

        // With this overload and the quadrangle, the split yields one inside piece and leaves the
        // outside list null rather than empty.
        line.Split(0.0, true, new SuTransform(), new StQuadrangle(new StRect(10, 0, 10, 10)), out inside, out outside);
        Assert.Single(inside);
        Assert.Null(outside);
    }

    [Fact]
    public void RoundAndTransformMoveEveryPoint()
    {
        SuPathFigure figure = SuPathFigureFactory.CreateLine(new StPoint(0.4, 1.6), new StPoint(2.5, 3.5));
        // 0.4 rounds to 0, 1.6 to 2, 2.5 to 2 and 3.5 to 4, so halves go to the even neighbour.
        figure.Round();
        Assert.Equal(new[] { new StPoint(0, 2), new StPoint(2, 4) }, figure.CreatePointLst(new SuTransform()));

        var tfm = new SuTransform();
        // The rotation runs before the translation. (0, 2) turns to (-2, 0) and moves to (8, 0);
        // (2, 4) turns to (-4, 2) and moves to (6, 2).
        tfm.Rotate90();
        tfm.Translate(10, 0);
        figure.Transform(tfm);
        Assert.Equal(new[] { new StPoint(8, 0), new StPoint(6, 2) }, figure.CreatePointLst(new SuTransform()));
    }

    [Fact]
    public void RoundedAndChamferedCorners()
    {
        // A radius of 2 on all four corners reports 4 changed corners. The box stays 10 wide, the
        // sharp corner (0, 0) disappears and Bezier arcs appear.
        SuPathFigure rounded = Square(10).CreateRoundedCornerFigure(out int roundedCount, 2, SuCornerType.All);
        Assert.Equal(4, roundedCount);
        Assert.True(rounded.IsClosed);
        StRect box = rounded.GetBoundingBox(new SuTransform());
        Near(10, box.Width, 1e-3);
        Assert.DoesNotContain(rounded.CreatePointLst(new SuTransform()), p => p == new StPoint(0, 0));
        Assert.Contains(rounded.CreateSegmentLst(new SuTransform()), s => s is StBezier);

        // Each chamfered corner becomes two points, so 4 corners give 8 points. Corner (0, 0)
        // becomes (0, 2) and (2, 0); corner (10, 10) yields (10, 8) at index 4, after (8, 0) and
        // (10, 2) from corner (10, 0).
        SuPathFigure chamfered = Square(10).CreateChamferFigure(out int chamferCount, 2, SuCornerType.All);
        Assert.Equal(4, chamferCount);
        List<StPoint> points = chamfered.CreatePointLst(new SuTransform());
        Assert.Equal(8, points.Count);
        Near(new StPoint(0, 2), points[0]);
        Near(new StPoint(2, 0), points[1]);
        Near(new StPoint(10, 8), points[4]);
    }

    [Fact]
    public void FactoryShapes()
    {
        // The box's left edge is at -5 and its height is 10, so the 10 is the diameter and the
        // point is the centre.
        SuPathFigure circle = SuPathFigureFactory.CreateCircle(10, new StPoint(0, 0));
        Assert.True(circle.IsClosed);
        StRect box = circle.GetBoundingBox(new SuTransform());
        Near(-5, box.Left, 1e-3);
        Near(10, box.Height, 1e-3);

        // A 4 by 2 rectangle centred on (10, 10) has its box at (8, 9) with size 4 by 2.
        SuPathFigure rect = SuPathFigureFactory.CreateRectangle(4, 2, new StPoint(10, 10));
        Assert.Equal(new StRect(8, 9, 4, 2), rect.GetBoundingBox(new SuTransform()));
        Assert.True(rect.IsClosed);

        // The resulting box is 20 wide and 10 high, and exactly four straight segments remain
        // between the corners.
        SuPathFigure rounded = SuPathFigureFactory.CreateRoundedRectangle(0, 10, 10, 20, 2, 2);
        StRect roundedBox = rounded.GetBoundingBox(new SuTransform());
        Near(20, roundedBox.Width, 1e-3);
        Near(10, roundedBox.Height, 1e-3);
        Assert.Equal(4, rounded.CreateSegmentLst(new SuTransform()).Count(s => s is StLine));

        SuPathFigure triangle = SuPathFigureFactory.CreateEquilateralTriangle(new StEquilateralTriangle(new StPoint(0, 0), 2, SuRelativePosition.Top));
        Assert.Equal(3, triangle.CreateSegmentLst(new SuTransform()).Count);
        Assert.True(triangle.IsClosed);

        // With false the line is vertical: length 10 centred on the origin, running from (0, -5)
        // to (0, 5).
        SuPathFigure line = SuPathFigureFactory.CreateStraightLine(10, new StPoint(0, 0), false);
        Assert.Equal(new[] { new StPoint(0, -5), new StPoint(0, 5) }, line.CreatePointLst(new SuTransform()));

        var figure = new StFigure();
        figure.AddSegment(new StLine(new StPoint(0, 0), new StPoint(5, 0)));
        figure.AddSegment(new StBezier(new StPoint(5, 0), new StPoint(6, 1), new StPoint(6, 2), new StPoint(5, 3)));
        // The line and the Bezier share (5, 0). The five points are therefore the start, the line
        // end and the three Bezier points, with the shared point counted once.
        Assert.Equal(5, SuPathFigureFactory.Create(figure).GetPntCnt());
    }
}
