/*
 * xUnit tests for the curve types: cubic Bezier positions, bounding boxes, splitting and
 * intersections, figures built from lines, circular arcs, SVG-style elliptical arcs, and B-splines
 * turned into Beziers. Approximate comparisons come from the Approx helper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElriNia;
using Xunit;
using static Approx;

public class CurveTests
{
    // A quarter circle of radius 10 around the origin, from (10, 0) to (0, 10).
    private static StBezier QuarterCircle() => new StBezier(new StPoint(10, 0), new StPoint(10, 5.5228), new StPoint(5.5228, 10), new StPoint(0, 10));

    [Fact]
    public void BezierPositionAndTightBoundingBox()
    {
        var bezier = new StBezier(new StPoint(0, 0), new StPoint(0, 10), new StPoint(10, 10), new StPoint(10, 0));
        // At t = 0.5 a cubic Bezier is (P0 + 3P1 + 3P2 + P3) / 8. That gives x = (0 + 0 + 30 + 10)
        // / 8 = 5 and y = (0 + 30 + 30 + 0) / 8 = 7.5.
        Near(new StPoint(5, 7.5), bezier.GetPosition(0.5));
        StRect box = bezier.BoundingBox;
        // The box is tight around the curve rather than the control points. Its height is the
        // curve's peak of 7.5, not the controls' 10.
        Near(7.5, box.Height);
        Near(10, box.Width);
        // After the end point moves to (20, 0), the box width follows it to 20.
        bezier.EndPoint = new StPoint(20, 0);
        Near(20, bezier.BoundingBox.Width);
    }

    [Fact]
    public void BezierCrossingTwoEdgesBreaksIntoThreePiecesForRectAndQuadrangle()
    {
        // The curve runs from (-5, 5) inside a 10x10 box to above it, crossing its left and top edges.
        var bezier = new StBezier(new StPoint(-5, 5), new StPoint(3, 5), new StPoint(5, 5), new StPoint(5, -5));
        var rect = new StRect(0, 0, 10, 10);
        Assert.Equal(3, bezier.BreakAtIntersections(rect, 1e-9).Count);
        Assert.Equal(3, bezier.BreakAtIntersections(new StQuadrangle(rect), 1e-9).Count);
        Assert.Equal(3, bezier.BreakAtIntersections(new StQuadrangle(rect).GetLines(), 1e-9).Count);
        // A curve that crosses nothing comes back whole.
        Assert.Equal(bezier, Assert.Single(bezier.BreakAtIntersections(new StRect(20, 20, 1, 1), 1e-9)));
        // This curve's y is 5 - 10t³, which falls steadily, so the line y = 2 meets it exactly
        // once, at t³ = 0.3.
        Assert.Single(bezier.Intersect(new StLine(new StPoint(-10, 2), new StPoint(10, 2)), true, 1e-9));

        // Only crossings on the rect's edges break the curve; the edges' lines beyond it do not.
        var arch = new StBezier(new StPoint(1, 1), new StPoint(2, 12), new StPoint(10, 14), new StPoint(14, 3));
        // The arch enters and leaves the 8 by 4 rectangle from (3, 5) to (11, 9), crossing its
        // edges four times and giving five pieces.
        Assert.Equal(5, arch.BreakAtIntersections(new StRect(new StPoint(3, 5), new StPoint(11, 9)), 1e-9).Count);
        // Without bSegmentsOnly the line counts as infinite.
        var shortLine = new StLine(new StPoint(6, 6), new StPoint(8, 6));
        // With bSegmentsOnly true, the short line from x 6 to 8 misses the arch. The arch meets y
        // = 6 only near x 2.14 and 12.64, outside the segment.
        Assert.Empty(arch.Intersect(shortLine, true, 1e-9));
        List<StPoint> crossings = arch.Intersect(shortLine, false, 1e-9);
        Assert.Equal(2, crossings.Count);
        Near(new StPoint(2.14, 6), crossings[0], 0.01);
        Near(new StPoint(12.64, 6), crossings[1], 0.01);
    }

    [Fact]
    public void BezierOverlapsItsOwnPiece()
    {
        var arch = new StBezier(new StPoint(1, 1), new StPoint(2, 12), new StPoint(10, 14), new StPoint(14, 3));
        // Breaking at t = 0.3 gives two pieces, and index 1 is the part running from t = 0.3 to 1.
        StSegment piece = arch.BreakAtTvalues(new[] { 0.3 })[1];
        List<double> overlap = arch.GetIntersectionTvalues(piece, 1e-6);
        // The overlap is reported as the arch's own t values where the piece begins and ends.
        // Sorting and rounding take away order and floating-point noise.
        Assert.Equal(new[] { 0.3, 1.0 }, overlap.OrderBy(t => t).Select(t => Math.Round(t, 6)));
    }

    [Fact]
    public void BezierBreaksAtTvaluesIntoJoinedPieces()
    {
        List<StSegment> pieces = QuarterCircle().BreakAtTvalues(new[] { 0.25, 0.75 });
        Assert.Equal(3, pieces.Count);
        // Neighbouring pieces must share their joint, so the pieces form one unbroken curve.
        Near(pieces[0].PntLast, pieces[1].PntFirst);
        Near(new StPoint(0, 10), pieces[2].PntLast);
    }

    [Fact]
    public void FigureBoundsClosesAndBreaksAtOtherFigures()
    {
        var square = new StFigure();
        square.AddSegment(new StLine(new StPoint(0, 0), new StPoint(10, 0)));
        square.AddSegment(new StLine(new StPoint(10, 0), new StPoint(10, 10)));
        square.AddSegment(new StLine(new StPoint(10, 10), new StPoint(0, 10)));
        // Three sides leave the figure open, and the fourth side returning to (0, 0) closes it.
        Assert.False(square.IsClosed);
        square.AddSegment(new StLine(new StPoint(0, 10), new StPoint(0, 0)));
        Assert.True(square.IsClosed);
        Assert.Equal(new StRect(0, 0, 10, 10), square.BoundingBox.Value);

        var cut = new StFigure(new List<StSegment> { new StLine(new StPoint(5, -5), new StPoint(5, 15)) });
        // The vertical line at x = 5 crosses the bottom and top sides once each.
        Assert.Equal(2, square.GetIntersections((StLine)cut.SegmentLst.First(), 0, 1e-9).Count);
        // The square splits into three open pieces, the line into three.
        Assert.Equal(6, StFigure.BreakAtIntersections(new List<StFigure> { square, cut }, 1e-9).Count);
    }

    [Fact]
    public void ArcBecomesBeziersOnItsCircle()
    {
        // A positive 90-degree sweep takes the start (10, 0) around the origin to (0, 10).
        var arc = new Arc(new StPoint(10, 0), new StPoint(0, 0), 90);
        Near(new StPoint(0, 10), arc.GetEndPoint());
        List<StBezier> beziers = arc.ToBezier();
        Assert.Equal(4, beziers.Count);
        foreach (StBezier bezier in beziers)
            Near(10, (bezier.GetPosition(0.5) - new StPoint(0, 0)).Length, 1e-4);
        Near(new StPoint(0, 10), beziers.Last().EndPoint);
        // The reversed arc runs back from (0, 10) and ends at the original start.
        Near(new StPoint(10, 0), arc.Reverse().GetEndPoint());
    }

    [Fact]
    public void EllipticalArcFollowsTheSvgFlags()
    {
        // Half an ellipse with radii 10 and 5 from (-10, 0) to (10, 0): the sweep flag picks the side.
        var figure = new SuPathFigure(new StPoint(-10, 0));
        figure.AddArcSegment(new StEllipticalArc(new StPoint(-10, 0), new StPoint(10, 0), 10, 5, 0, isLargeArc: false, clockwise: true));
        StRect box = figure.GetBoundingBox(new SuTransform());
        // With the sweep flag set, this half of the ellipse lies at negative y. Its top is -5, the
        // minor radius, and its bottom is 0 at the chord.
        Near(-5, box.Top, 1e-3);
        Near(0, box.Bottom, 1e-9);
        Near(new StPoint(10, 0), figure.EndPnt.Value);

        figure = new SuPathFigure(new StPoint(-10, 0));
        figure.AddArcSegment(new StEllipticalArc(new StPoint(-10, 0), new StPoint(10, 0), 10, 5, 0, isLargeArc: false, clockwise: false));
        // Clearing the sweep flag puts the half on the other side of the chord, down to y = 5.
        Near(5, figure.GetBoundingBox(new SuTransform()).Bottom, 1e-3);

        // Radii too small for the chord are scaled up, and a large arc of a circle bulges past its chord.
        figure = new SuPathFigure(new StPoint(0, 0));
        // The chord of 10 exceeds a diameter of 2. The converter finds x1 = -5 and y1 = 0, so
        // lambda = 25, and both radii grow by √25 = 5 to become 5. The arc becomes a half circle
        // reaching y = -5.
        figure.AddArcSegment(new StEllipticalArc(new StPoint(0, 0), new StPoint(10, 0), 1, 1, 0, isLargeArc: false, clockwise: true));
        Near(-5, figure.GetBoundingBox(new SuTransform()).Top, 1e-3);
        figure = new SuPathFigure(new StPoint(0, 0));
        // With radius 5 on a chord of 6, the centre sits 4 from the chord (a 3-4-5 triangle). The
        // large arc goes around the far side, so the width is 10 and the top is -(4 + 5) = -9.
        figure.AddArcSegment(new StEllipticalArc(new StPoint(0, 0), new StPoint(6, 0), 5, 5, 0, isLargeArc: true, clockwise: true));
        StRect large = figure.GetBoundingBox(new SuTransform());
        Near(10, large.Width, 1e-3);
        Near(-9, large.Top, 1e-3);
    }

    [Fact]
    public void SplinesBecomeBeziers()
    {
        var controls = new List<StPoint> { new StPoint(0, 0), new StPoint(3, 3), new StPoint(6, 0) };
        // Degree 2 with knots 0, 0, 1, 1 gives one quadratic piece. Raising it to a cubic gives
        // controls P0 + 2/3(P1 - P0) = (2, 2) and P2 + 2/3(P1 - P2) = (4, 2).
        List<StBezier> quadratic = new StSpline(controls, new List<double> { 0, 0, 1, 1 }, 2).ToBezier();
        Assert.Single(quadratic);
        Near(new StPoint(2, 2), quadratic[0].ControlPoint2);
        Near(new StPoint(4, 2), quadratic[0].ControlPoint3);
        Near(new StPoint(6, 0), quadratic[0].EndPoint);

        var cubicControls = new List<StPoint> { new StPoint(0, 0), new StPoint(0, 6), new StPoint(6, 6), new StPoint(6, 0) };
        List<StBezier> cubic = new StSpline(cubicControls, new List<double> { 0, 0, 0, 1, 1, 1 }, 3).ToBezier();
        Assert.Single(cubic);
        // A cubic with no inner knot returns its own four controls unchanged.
        Assert.Equal(new StBezier(cubicControls[0], cubicControls[1], cubicControls[2], cubicControls[3]), cubic[0]);
        // A knot list too short for degree 4 gives null rather than an empty list.
        Assert.Null(new StSpline(controls, new List<double> { 0, 1 }, 4).ToBezier());

        // An inner knot splits the curve; the joint is interpolated between its neighbours.
        var four = new List<StPoint> { new StPoint(0, 0), new StPoint(2, 4), new StPoint(4, 0), new StPoint(6, 4) };
        // Knot 1 sits halfway between 0 and 2, so the joint is the midpoint of (2, 4) and (4, 0),
        // which is (3, 2).
        List<StBezier> pieces = new StSpline(four, new List<double> { 0, 0, 1, 2, 2 }, 2).ToBezier();
        Assert.Equal(2, pieces.Count);
        Near(new StPoint(3, 2), pieces[0].EndPoint);
        Near(new StPoint(3, 2), pieces[1].PntFirst);
        // The second quadratic runs through (3, 2), (4, 0) and (6, 4). Its first cubic control is
        // (3, 2) + 2/3((4, 0) - (3, 2)) = (3 + 2/3, 2/3).
        Near(new StPoint(3 + 2.0 / 3, 2.0 / 3), pieces[1].ControlPoint2);
        Near(new StPoint(6, 4), pieces[1].EndPoint);
    }
}
