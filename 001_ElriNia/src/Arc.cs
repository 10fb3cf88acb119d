/*
 * Represents a circular arc by its start point, its center and a signed sweep in degrees, and
 * converts it to cubic Bézier curves. ToBezier halves the arc until every piece sweeps under 45
 * degrees, then builds one Bézier per piece: it rotates the piece onto a fixed frame, computes the
 * curve there and maps it back. GetBoundingBox unions the boxes of those curves. The end point and
 * midpoint are derived by rotating the start vector about the center, so only the start point,
 * center and sweep are stored.
 */
using System.Collections.Generic;

namespace ElriNia;

public partial class Arc
{
    /// <summary>
    /// Signed sweep in degrees; the sign sets the direction, and Reverse flips it by negating this
    /// value.
    /// </summary>
    private double _sweepAngle;
    private StPoint _center;
    private StPoint _startPoint;

    public Arc(StPoint start, StPoint center, double sweepDegrees)
    {
        _startPoint = start;
        _center = center;
        _sweepAngle = sweepDegrees;
    }

    /// <summary>
    /// Both halves get exactly half the sweep and keep the center, and the second half starts at
    /// the midpoint, so the halves join end to start; a 90 degree arc becomes two 45 degree arcs.
    /// </summary>
    private void SplitInTwo(
        out Arc o_A,
        out Arc o_B)
    {
        StPoint midPoint = GetMidPoint();

        o_A = new Arc(_startPoint, _center, _sweepAngle/2);
        o_B = new Arc(midPoint, _center, _sweepAngle/2);
    }

    private StBezier ToBezier90Degrees()
    {
        // Transform aligning arc start with the positive x axis
        SuTransform preTransform = new SuTransform();
        // Moves the center to the origin and turns the start vector onto the positive x axis, so
        // the curve can be built as if it began at (radius, 0).
        preTransform.Translate(-_center.X, -_center.Y);
        StVector arcStart = _startPoint - _center;
        double angle = StVector.AngleBetween(new StVector(1, 0), arcStart);
        preTransform.Rotate(-angle);

        // Calculate bezier
        double radius = GetRadius();
        double sweepRadians = SuConvertUnits.DegreesToRadians(_sweepAngle);
        // Handle length as a fraction of the radius: for a 22.5 degree section, tan(5.625°) ≈
        // 0.0985, and times 4/3 that is ≈ 0.131.
        double length = 4.0 / 3 * System.Math.Tan(sweepRadians / 4);

        StPoint targetStart = new StPoint(radius, 0);
        // The first control point lies on the start tangent, straight up from (radius, 0) by
        // radius times the handle length.
        StPoint target1 = new StPoint(radius, radius * length);
        // The second control point is the end point stepped back along the end tangent (-sin, cos)
        // by the same handle length.
        StPoint target2 = new StPoint(
            radius * (System.Math.Cos(sweepRadians) + (length * System.Math.Sin(sweepRadians))),
            radius * (System.Math.Sin(sweepRadians) - (length * System.Math.Cos(sweepRadians))));
        StPoint targetEnd = new StPoint(
            radius * System.Math.Cos(sweepRadians),
            radius * System.Math.Sin(sweepRadians));

        // Transform back
        StPoint start = preTransform.Inverse().Transform(targetStart);
        // Each point goes through the inverse of the same pre-transform, which returns the curve
        // to the arc's real position and orientation.
        StPoint controlPoint1 = preTransform.Inverse().Transform(target1);
        StPoint controlPoint2 = preTransform.Inverse().Transform(target2);
        StPoint end = preTransform.Inverse().Transform(targetEnd);

        return new StBezier(start, controlPoint1, controlPoint2, end);
    }

    public StPoint StartPoint
    {
        get => _startPoint;
    }

    public Arc Reverse()
    {
        // Starts where this arc ends and sweeps the opposite way, so it covers the same points in
        // reverse order.
        return new Arc(GetEndPoint(), _center, -_sweepAngle);
    }

    public StPoint GetEndPoint()
    {
        StVector v_start = _startPoint - _center;
        StVector v_target = v_start.Rotate(_sweepAngle);
        return _center + v_target;
    }

    public StPoint GetMidPoint()
    {
        StVector v_start = _startPoint - _center;
        StVector v_target = v_start.Rotate(_sweepAngle/2);
        return _center + v_target;
    }

    public double GetRadius()
    {
        // The radius is measured from the start point, because no end point is stored that could
        // disagree with it.
        return (_center - _startPoint).Length;
    }

    /// <summary>
    /// <para/>Divides arc into 1 or more sections and creates a spline equivalent (2D bezier) for every section.
    /// </summary>
    public List<StBezier> ToBezier()
    {
        List<Arc> sectionArcs = new List<Arc>();
        sectionArcs.Add(this);

        // Divide in section arcs each of less than 45 degrees
        while (System.Math.Abs(sectionArcs[0]._sweepAngle) >= 45)
        {
            // The sections are copied out and the list is cleared, because the list cannot be
            // refilled while it is being enumerated.
            List<Arc> transferArcs = new List<Arc>();
            foreach (Arc sectionArc in sectionArcs)
            {
                transferArcs.Add(sectionArc);
            }

            sectionArcs.Clear();
            foreach (Arc arc in transferArcs)
            {
                arc.SplitInTwo(out Arc arc1, out Arc arc2);
                sectionArcs.Add(arc1);
                sectionArcs.Add(arc2);
            }
        }

        List<StBezier> convertedArcs = new List<StBezier>();
        foreach (Arc arc in sectionArcs)
        {
            convertedArcs.Add(arc.ToBezier90Degrees());
        }

        return convertedArcs;
    }

    public StRect GetBoundingBox()
    {
        List<StBezier> beziers = ToBezier();
        if (beziers.Count > 0)
        {
            StRect boundingBox = beziers[0].BoundingBox;
            int i = 1;
            while (i < beziers.Count)
            {
                // Grows the box from the first curve's box by each remaining curve's box.
                boundingBox.Union(beziers[i].BoundingBox);
                i++;
            }

            return boundingBox;
        }

        return default(StRect);
    }
}
