/*
 * Keeps a path as a chain of SuPathPoint nodes running from startPnt to endPnt. A straight edge
 * ends at an End node, and a cubic curve is stored as two Control nodes followed by an End node. A
 * closed figure is a ring whose start and end are the same node. Building methods such as
 * AddVectorSegment, AddBezierSegment, Close and PocketConnect grow or join the chain, calling
 * OpenFigure first so that a ring is cut open before anything is appended. Read-side methods walk
 * NextMo from the start until they wrap or reach null, and turn End nodes into StLine or StBezier
 * segments through CreateSegment; bounding boxes, intersections and both Split overloads use those
 * segments. Corner rounding and chamfering copy the nodes into a list, swap the qualifying corners
 * for new points and rebuild a fresh figure with BuildFigure, while ReduceNodes,
 * RemoveBadRoundingVectors, Round and Transform edit nodes in place.
 */
using ElriNia.Converters;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ElriNia
{
  [Serializable]
  public partial class SuPathFigure
  {
    /// <summary>
    /// Only read and written through HasLeadInLeadOut; nothing in this class acts on it.
    /// </summary>
    private bool hasLeadInLeadOut;
    /// <summary>
    /// endPnt is the same object as startPnt both for a one-node figure and for a closed ring;
    /// IsClosed tells the two apart by whether the start node has a predecessor.
    /// </summary>
    private SuPathPoint endPnt;
    private SuPathPoint startPnt;

    public SuPathFigure(StPoint start)
    {
      // Start and end are one node here, and the figure only counts as closed once that node gains
      // a predecessor.
      startPnt = new SuPathPoint(start, SuPathPointType.End);
      endPnt = startPnt;
    }

    /// <summary>
    /// Replaces a corner with two End points: one lies distance along the direction toward the
    /// previous point (startAngle), the other distance along the direction toward the next point
    /// (stopAngle). The corner itself is not added. With distance 1, a corner at (5,5), startAngle
    /// π and stopAngle π/2 give (4,5) and (5,6).
    /// </summary>
    private static void AddChamferPoints(double distance, List<SuPathPoint> points, SuPathPoint corner, double startAngle, double stopAngle)
    {
      double startDx = Math.Cos(startAngle) * distance;
      double startDy = Math.Sin(startAngle) * distance;
      double stopDx = Math.Cos(stopAngle) * distance;
      double stopDy = Math.Sin(stopAngle) * distance;
      StPoint chamferStart = new StPoint(corner.Value.X + startDx, corner.Value.Y + startDy);
      StPoint chamferEnd = new StPoint(corner.Value.X + stopDx, corner.Value.Y + stopDy);
      points.Add(new SuPathPoint(chamferStart, SuPathPointType.End));
      points.Add(new SuPathPoint(chamferEnd, SuPathPointType.End));
    }

    private static void AddRoundedCornerPoints(double distance, List<SuPathPoint> points, SuPathPoint corner, double startAngle, double stopAngle, double cornerAngle)
    {
      double startDx = Math.Cos(startAngle) * distance;
      double startDy = Math.Sin(startAngle) * distance;
      double stopDx = Math.Cos(stopAngle) * distance;
      double stopDy = Math.Sin(stopAngle) * distance;
      StPoint startPoint = new StPoint(corner.Value.X + startDx, corner.Value.Y + startDy);
      StPoint stopPoint = new StPoint(corner.Value.X + stopDx, corner.Value.Y + stopDy);
      // For a right-angle corner, stepping from the stop point along the start direction reaches
      // the square's corner opposite the original corner. With distance 2, a corner at (0,0), a
      // start direction along +X and a stop direction along +Y, this gives start (2,0), stopPoint
      // (0,2) and end (2,2).
      StPoint endPoint = new StPoint(stopPoint.X + startDx, stopPoint.Y + startDy);
      // Convex corners (cornerAngle below π) sweep -90 degrees and reflex ones sweep +90.
      // CreateRoundedCornerFigure puts the figure in clockwise order first, so this sign means the
      // same thing all the way around.
      int sweepAngle = -90;
      if (cornerAngle > Math.PI)
      {
        sweepAngle = 90;
      }
      // Each Bézier adds four nodes: ControlPoint1 as an End node, ControlPoint2 and ControlPoint3
      // as Control nodes, and EndPoint as an End node. This is the End, Control, Control, End
      // pattern that BuildFigure and CreateSegment read back. The arc runs from startPoint to
      // endPoint; stopPoint only serves to derive endPoint.
      foreach (StBezier item in new Arc(startPoint, endPoint, sweepAngle).ToBezier())
      {
        points.Add(new SuPathPoint(item.ControlPoint1, SuPathPointType.End));
        points.Add(new SuPathPoint(item.ControlPoint2, SuPathPointType.Control));
        points.Add(new SuPathPoint(item.ControlPoint3, SuPathPointType.Control));
        points.Add(new SuPathPoint(item.EndPoint, SuPathPointType.End));
      }
    }

    /// <summary>
    /// Walks the list once in circular order from startIndex and appends a segment to figure for
    /// each End node; with 6 points and startIndex 4 it visits 4, 5, 0, 1, 2, 3. Control nodes add
    /// nothing on their own. An End node whose two predecessors are Control nodes becomes a Bézier
    /// that uses them as handles, and a node missing a neighbour on either side is added as a
    /// straight segment.
    /// </summary>
    private static void BuildFigure(List<SuPathPoint> points, int startIndex, ref SuPathFigure figure)
    {
      bool started = false;
      int j = startIndex;
      bool done = false;
      while (!done)
      {
        SuPathPoint suPathPoint = points[j];
        if (suPathPoint.PrevMo == null || suPathPoint.NextMo == null)
        {
          figure.AddVectorSegment(suPathPoint.Value);
        }
        else if (suPathPoint.IsEndPoint())
        {
          if (suPathPoint.PrevMo.IsControlPoint() && suPathPoint.PrevMo.PrevMo.IsControlPoint())
          {
            // At the first curve, provided no straight segment from the End branch below has set
            // started, the caller's figure is replaced by a new one that starts at an End node
            // from the list.
            if (!started)
            {
              started = true;
              for (int k = 0; k < points.Count; k++)
              {
                // Candidates are checked in the order index 0, then Count-1, Count-2 and so on, so
                // the search steps backward from the end of the list.
                SuPathPoint candidate = (k == 0) ? points[0] : points[points.Count - k];
                if (candidate.IsEndPoint())
                {
                  figure = new SuPathFigure(candidate.Value);
                  break;
                }
              }
            }
            figure.AddBezierSegment(suPathPoint.PrevMo.PrevMo.Value, suPathPoint.PrevMo.Value, suPathPoint.Value);
          }
          else
          {
            started = true;
            figure.AddVectorSegment(suPathPoint.Value);
          }
        }
        // The stop test fires on the index just before startIndex, or on the last index when
        // startIndex is 0, so each index is visited exactly once.
        done = ((startIndex == 0) ? (j == points.Count - 1) : (j == startIndex - 1));
        j = (j + 1) % points.Count;
      }
    }

    /// <summary>
    /// Accepts only a near-right-angle corner of the kind that mode asks for, where both
    /// neighbouring nodes are at least twice distance away, so the cut points stay within half of
    /// each neighbour's distance. With distance 3, each neighbour must be 6 or more away.
    /// </summary>
    private static bool IsCornerApplicable(double distance, SuCornerType mode, bool clockWise, SuPathPoint corner, out double startAngle, out double stopAngle, out double cornerAngle)
    {
      StPoint value = corner.Value;
      if (!IsCorner(corner, clockWise, out startAngle, out stopAngle, out cornerAngle, mode))
      {
        return false;
      }
      if (value.DistanceTo(corner.PrevMo.Value) >= distance * 2.0)
      {
        return value.DistanceTo(corner.NextMo.Value) >= distance * 2.0;
      }
      return false;
    }

    /// <summary>
    /// Links each entry to the following one and the last entry back to the first, forming a ring.
    /// The entries can be nodes that still belong to this figure, and their links change along with
    /// the list.
    /// </summary>
    private static void LinkPoints(List<SuPathPoint> points)
    {
      for (int c = 0; c < points.Count; c++)
      {
        SuPathPoint suPathPoint = points[c];
        SuPathPoint mo = (c + 1 >= points.Count) ? points[0] : points[c + 1];
        suPathPoint.Append(mo);
      }
    }

    /// <summary>
    /// Does nothing with fewer than two figures. With round set, both ends are rounded first, so
    /// with a margin of 0 they join only when they round to the same point.
    /// </summary>
    private static void JoinFirstAndLastFigure(List<SuPathFigure> figures, double margin, bool round = false)
    {
      if (figures.Count >= 2)
      {
        StPoint start = figures[0].StartPnt.Value;
        if (round)
        {
          start = start.Round();
        }
        StPoint end = figures[figures.Count - 1].EndPnt.Value;
        if (round)
        {
          end = end.Round();
        }
        JoinIfClose(figures, margin, start, end);
      }
    }

    private static void JoinIfClose(List<SuPathFigure> figures, double margin, StPoint start, StPoint end)
    {
      // When the ends are within margin and CanClose allows it, the last figure takes in the
      // first and moves into slot 0, so the count drops by one.
      if ((start - end).Length <= margin)
      {
        int lastIndex = figures.Count - 1;
        SuPathFigure last = figures[lastIndex];
        SuPathFigure first = figures[0];
        if (last.CanClose(first))
        {
          // Passing false, true keeps both directions as they are; the first figure's start node,
          // which sits where the last figure ends, is skipped in the join.
          last.Close(first, false, true);
          figures[0] = figures[lastIndex];
          figures.RemoveAt(lastIndex);
        }
      }
    }

    /// <summary>
    /// Returns the first index whose node has an End predecessor, or 0 when none does. Nodes with
    /// no predecessor are passed over.
    /// </summary>
    private static int FindStartIndex(List<SuPathPoint> points)
    {
      int result = 0;
      for (int i = 0; i < points.Count; i++)
      {
        if (points[i].PrevMo != null && points[i].PrevMo.IsEndPoint())
        {
          result = i;
          break;
        }
      }

      return result;
    }

    /// <summary>
    /// Moves a finished run into the list and resets the ref, so the next AppendSegment starts a
    /// new figure. A null figure adds nothing, which lets callers flush on every side switch.
    /// </summary>
    private static void FlushFigure(ref SuPathFigure figure, List<SuPathFigure> figures)
    {
      if (figure != null)
      {
        figures.Add(figure);
      }
      figure = null;
    }

    /// <summary>
    /// Both angles are Atan2 directions in radians from the corner to each neighbour. Their
    /// difference, taken in the order that matches the winding, is wrapped into [0, 2π). Corner
    /// (0,0), previous (1,0) and next (0,1) give startAngle 0 and stopAngle π/2, so the result is
    /// π/2 when clockWise and 3π/2 otherwise.
    /// </summary>
    private static double CalculateCornerAngle(StPoint previous, StPoint corner, StPoint next, bool clockWise, out double startAngle, out double stopAngle)
    {
      startAngle = Math.Atan2(previous.Y - corner.Y, previous.X - corner.X);
      stopAngle = Math.Atan2(next.Y - corner.Y, next.X - corner.X);
      double angle = (clockWise ? (stopAngle - startAngle) : (startAngle - stopAngle));
      if (angle < 0.0)
      {
        angle += 2.0 * Math.PI;
      }

      return angle;
    }

    /// <summary>
    /// True when both vectors turn the same way from direction, or when either one lies exactly
    /// along it. GetIntersections uses this to tell when the path only touches the line at a vertex
    /// without crossing it.
    /// </summary>
    private static bool IsOnSameSide(StVector direction, StVector first, StVector second)
    {
      double firstAngle = StVector.AngleBetween(direction, first);
      double secondAngle = StVector.AngleBetween(direction, second);
      if (firstAngle > 0.0 == secondAngle > 0.0)
      {
        return true;
      }
      if (firstAngle == 0.0)
      {
        return true;
      }
      return secondAngle == 0.0;
    }

    /// <summary>
    /// Counts point as lying on the line from previous to next when it is within margin of
    /// previous, or when StLine.DistanceTo reports it within margin of that line. With previous
    /// (0,0), next (4,0) and margin 0.1, the point (2,0.05) passes and (2,0.2) does not.
    /// </summary>
    private static bool IsOnLine(SuPathPoint point, SuPathPoint next, SuPathPoint previous, double margin)
    {
      StPoint previousPnt = previous.Value;
      StPoint pnt = point.Value;
      StPoint nextPnt = next.Value;
      StVector vector = pnt - previousPnt;
      if (vector.Length <= margin)
      {
        return true;
      }
      StLine stLine = new StLine(previousPnt, nextPnt);
      return stLine.DistanceTo(pnt, true, false) <= margin;
    }

    /// <summary>
    /// Starts a figure lazily at the segment's first point, so the first segment of each run also
    /// fixes where that run begins.
    /// </summary>
    private static void AppendSegment(ref SuPathFigure figure, StSegment segment)
    {
      if (figure == null)
      {
        figure = new SuPathFigure(segment.PntFirst);
      }
      figure.AddSegment(segment);
    }

    /// <summary>
    /// Rejects the corner unless the turn between the incoming and outgoing edges is within 5 of 90
    /// in either direction; the comparison with 90 treats AngleBetween as degrees, so turns from 85
    /// to 95 qualify. The out values get a placeholder first because C# requires them on every
    /// return. An accepted corner is then classed by its interior angle: below π counts for Outside
    /// or All, above π for Inside or All, and exactly π for neither.
    /// </summary>
    private static bool IsCorner(SuPathPoint point, bool clockWise, out double startAngle, out double stopAngle, out double cornerAngle, SuCornerType mode)
    {
      StPoint pnt = point.Value;
      StVector incoming = pnt - point.PrevMo.Value;
      StVector outgoing = point.NextMo.Value - pnt;
      double dDot = StVector.AngleBetween(incoming, outgoing);
      startAngle = 100.0;
      stopAngle = 100.0;
      cornerAngle = 100.0;
      int angleTolerance = 5;
      if (!(Math.Abs(Math.Abs(dDot) - 90.0) <= Math.Abs(angleTolerance)))
      {
        return false;
      }
      cornerAngle = CalculateCornerAngle(point.PrevMo.Value, point.Value, point.NextMo.Value, clockWise, out startAngle, out stopAngle);
      if (cornerAngle < Math.PI)
      {
        return mode == SuCornerType.Outside || mode == SuCornerType.All;
      }
      if (cornerAngle > Math.PI)
      {
        return mode == SuCornerType.Inside || mode == SuCornerType.All;
      }
      return false;
    }

    /// <summary>
    /// The segment ends at the given End node. An End predecessor makes it a straight line;
    /// otherwise the three preceding nodes (End, Control, Control) become the Bézier's start and
    /// handles. All points pass through tfm, and a Control node has no segment of its own, so it
    /// throws.
    /// </summary>
    private StSegment CreateSegment(SuPathPoint point, SuTransform tfm)
    {
      if (point.PointType == SuPathPointType.Control)
      {
        throw new NotSupportedException();
      }
      if (point.PrevMo.IsEndPoint())
      {
        return new StLine(tfm.Transform(point.PrevMo.Value), tfm.Transform(point.Value));
      }
      return new StBezier(tfm.Transform(point.PrevMo.PrevMo.PrevMo.Value), tfm.Transform(point.PrevMo.PrevMo.Value), tfm.Transform(point.PrevMo.Value), tfm.Transform(point.Value));
    }

    /// <summary>
    /// Cuts a ring open. The link from the node before the start back into the shared start node is
    /// replaced by a new node carrying the start's value and type, and that copy becomes endPnt.
    /// The shape stays the same, but start and end are now different objects, so IsClosed turns
    /// false and segments can be appended after endPnt.
    /// </summary>
    private void OpenFigure()
    {
      if (IsClosed)
      {
        endPnt = endPnt.PrevMo;
        endPnt.DisconnectFromNext();
        endPnt.Append(new SuPathPoint(startPnt.Value, startPnt.PointType));
        endPnt = endPnt.NextMo;
      }
    }

    /// <summary>
    /// On an open figure the start and end nodes are kept. Removing the start of a ring first moves
    /// both start and end to the next End node after it; the node is then unlinked and its
    /// neighbours are joined.
    /// </summary>
    private void RemovePoint(SuPathPoint point)
    {
      if ((point == startPnt || point == endPnt) && !IsClosed)
      {
        return;
      }
      if (point == startPnt && point == endPnt)
      {
        SuPathPoint suPathPoint2 = point.NextMo;
        while (suPathPoint2 != null && !suPathPoint2.IsEndPoint())
        {
          suPathPoint2 = suPathPoint2.NextMo;
        }
        startPnt = suPathPoint2;
        endPnt = startPnt;
      }
      SuPathPoint prevMo = point.PrevMo;
      SuPathPoint nextMo = point.NextMo;
      point.Disconnect();
      if (nextMo != null && prevMo != null)
      {
        prevMo.Append(nextMo);
      }
    }

    /// <summary>
    /// Steps away from origin, forward or backward when reversed, while the vector from origin is
    /// zero-length or NaN. It stops at origin, at a null link or at the first usable vector. If
    /// none is found, the last vector tried is returned as it is, so a non-null result can still be
    /// degenerate.
    /// </summary>
    private StVector? FindOrientationVector(SuPathPoint origin, SuPathPoint point, bool reversed)
    {
      SuPathPoint suPathPoint = point;
      StVector vector = suPathPoint.Value - origin.Value;
      while (IsInvalidVector(vector) && suPathPoint != null && suPathPoint != origin)
      {
        suPathPoint = (reversed ? suPathPoint.PrevMo : suPathPoint.NextMo);
        if (suPathPoint == null)
        {
          break;
        }
        vector = suPathPoint.Value - origin.Value;
      }
      return vector;
    }

    /// <summary>
    /// A vector counts as invalid when its length is zero or less, or when either coordinate is
    /// NaN.
    /// </summary>
    private bool IsInvalidVector(StVector vector)
    {
      if (!(vector.Length <= 0.0 || double.IsNaN(vector.X)))
        return double.IsNaN(vector.Y);
      return true;
    }

    public SuPathPoint EndPnt
    {
      get
      {
        return endPnt;
      }
      // Assigns the field without relinking, so the caller must keep the rule that a ring's start
      // and end are one node.
      set
      {
        endPnt = value;
      }
    }

    public bool HasLeadInLeadOut
    {
      get
      {
        return hasLeadInLeadOut;
      }
      set
      {
        hasLeadInLeadOut = value;
      }
    }

    /// <summary>
    /// A ring has start and end as a single node with a predecessor; the same node with no
    /// predecessor is the one-node figure made by the constructor.
    /// </summary>
    public bool IsClosed
    {
      get
      {
        if (object.ReferenceEquals(startPnt, endPnt))
        {
          return startPnt.PrevMo != null;
        }

        return false;
      }
    }

    /// <summary>
    /// Counts every node, Control handles included, not only vertices.
    /// </summary>
    public int PntCnt
    {
      get
      {
        return GetPntCnt();
      }
    }

    public SuPathPoint StartPnt
    {
      get
      {
        return startPnt;
      }
      set
      {
        // Assigns the field without relinking any nodes.
        startPnt = value;
      }
    }

    /// <summary>
    /// The arc is ignored unless it begins within VerySmallError of the current end. Each Bézier
    /// contributes only its handles and end point, because its first point is taken to be the
    /// current end.
    /// </summary>
    public void AddArcSegment(Arc stArc)
    {
      StPoint startPoint = stArc.StartPoint;
      if (startPoint.DistanceTo(endPnt.Value) > ElriNiaConstants.VerySmallError)
      {
        return;
      }
      foreach (StBezier item in stArc.ToBezier())
      {
        AddBezierSegment(item.ControlPoint2, item.ControlPoint3, item.EndPoint);
      }
    }

    /// <summary>
    /// Unlike the Arc overload, this one does not check that the arc starts at the current end.
    /// </summary>
    public void AddArcSegment(StEllipticalArc arc)
    {
      foreach (StBezier item in Converters.EllipticArcToBezierConverter.Convert(arc))
      {
        AddBezierSegment(item.ControlPoint2, item.ControlPoint3, item.EndPoint);
      }
    }

    /// <summary>
    /// A curve is appended as two Control nodes and one End node. When pntEnd lies within
    /// VerySmallError of the start on both axes, the curve closes the figure instead: the handles
    /// link back into the start node, which becomes endPnt. A closing curve whose two handles also
    /// sit on the start is a zero-size loop and is dropped.
    /// </summary>
    public void AddBezierSegment(StPoint pntC1, StPoint pntC2, StPoint pntEnd)
    {
      StPoint start = startPnt.Value;
      if (Math.Abs(pntEnd.X - start.X) < ElriNiaConstants.VerySmallError && Math.Abs(pntEnd.Y - start.Y) < ElriNiaConstants.VerySmallError)
      {
        if (pntC1.DistanceTo(start) < ElriNiaConstants.VerySmallError && pntC2.DistanceTo(start) < ElriNiaConstants.VerySmallError)
        {
          return;
        }
        OpenFigure();
        SuPathPoint closingControl1 = new SuPathPoint(pntC1, SuPathPointType.Control);
        endPnt.Append(closingControl1);
        SuPathPoint closingControl2 = new SuPathPoint(pntC2, SuPathPointType.Control);
        closingControl1.Append(closingControl2);
        closingControl2.Append(startPnt);
        endPnt = startPnt;
        return;
      }
      OpenFigure();
      SuPathPoint control1 = new SuPathPoint(pntC1, SuPathPointType.Control);
      endPnt.Append(control1);
      SuPathPoint control2 = new SuPathPoint(pntC2, SuPathPointType.Control);
      control1.Append(control2);
      endPnt = new SuPathPoint(pntEnd, SuPathPointType.End);
      control2.Append(endPnt);
    }

    /// <summary>
    /// Builds segments with a default SuTransform, breaks each one where it meets any of lines, and
    /// creates a new figure from the result through SuPathFigureFactory. A segment that yields at
    /// most one piece is kept as it was.
    /// </summary>
    public SuPathFigure AddIntersectionPoints(IEnumerable<StLine> lines)
    {
      List<StSegment> segments = CreateSegmentLst(new SuTransform());
      List<StSegment> result = new List<StSegment>();
      foreach (StSegment item in segments)
      {
        List<StSegment> pieces = item.BreakAtIntersections(lines, 0.0);
        if (pieces.Count <= 1)
        {
          result.Add(item);
        }
        else if (pieces.Count > 0)
        {
          foreach (StSegment piece in pieces)
          {
            result.Add(piece);
          }
        }
      }
      return SuPathFigureFactory.Create(new StFigure(result));
    }

    /// <summary>
    /// Only StLine and StBezier are handled; any other segment type is ignored. The segment's start
    /// is not read, so it has to begin at the current end.
    /// </summary>
    public void AddSegment(StSegment segment)
    {
      if (segment is StLine)
      {
        AddVectorSegment((segment as StLine).PntLast);
      }
      else if (segment is StBezier)
      {
        AddBezierSegment((segment as StBezier).ControlPoint2, (segment as StBezier).ControlPoint3, (segment as StBezier).EndPoint);
      }
    }

    /// <summary>
    /// Adding the exact start point to a ring changes nothing. Otherwise the figure is opened. A
    /// point within VerySmallError of the start on both axes then closes it through Close instead
    /// of adding a node, so a ring fed its own start again remains a ring.
    /// </summary>
    public void AddVectorSegment(StPoint pntTo)
    {
      StPoint start = startPnt.Value;
      if (IsClosed && pntTo == start)
      {
        return;
      }
      OpenFigure();
      if (Math.Abs(pntTo.X - start.X) < ElriNiaConstants.VerySmallError && Math.Abs(pntTo.Y - start.Y) < ElriNiaConstants.VerySmallError)
      {
        Close();
        return;
      }
      SuPathPoint suPathPoint = new SuPathPoint(pntTo, SuPathPointType.End);
      endPnt.Append(suPathPoint);
      endPnt = suPathPoint;
    }

    /// <summary>
    /// Both figures must be open, and each must have at least one node after its start.
    /// </summary>
    public bool CanClose(SuPathFigure pathFigure)
    {
      if (!IsClosed && startPnt.NextMo != null && !pathFigure.IsClosed)
      {
        return pathFigure.startPnt.NextMo != null;
      }
      return false;
    }

    /// <summary>
    /// Reversing this figure makes its old start the join point, while leaving pathFigure
    /// unreversed keeps pathFigure's start as its join point. The join skips pathFigure's start
    /// node, so that point has to coincide with this figure's end. Afterwards this figure runs
    /// through pathFigure's nodes and shares them.
    /// </summary>
    public void Close(SuPathFigure pathFigure, bool useStartPointOfCurrent, bool useStartPointOfSpecified)
    {
      if (useStartPointOfCurrent)
      {
        Reverse();
      }
      if (!useStartPointOfSpecified)
      {
        pathFigure.Reverse();
      }
      endPnt.Append(pathFigure.startPnt.NextMo);
      endPnt = pathFigure.endPnt;
    }

    /// <summary>
    /// Needs an open figure with at least one node after the start. If the end is a Control node or
    /// sits elsewhere, a closing link back to the start is added. If the end repeats the start's
    /// value, that duplicate node is dropped and its predecessor links to the start instead. Either
    /// way start and end become one node. Exceptions raised while relinking are discarded.
    /// </summary>
    public void Close()
    {
      if (!IsClosed && startPnt.NextMo != null)
      {
        try
        {
          if (endPnt.IsControlPoint() || endPnt.Value != startPnt.Value)
          {
            endPnt.Append(startPnt);
            endPnt = startPnt;
          }
          else
          {
            SuPathPoint prevMo = endPnt.PrevMo;
            endPnt.Disconnect();
            prevMo.Append(startPnt);
            endPnt = startPnt;
          }
        }
        catch (Exception)
        {
        }
      }
    }

    /// <summary>
    /// Walks forward from the start and stops at a wrap or a null link, so a node from another
    /// figure yields false.
    /// </summary>
    public bool Contains(SuPathPoint moPathPoint)
    {
      SuPathPoint nextMo = startPnt;
      while (nextMo != moPathPoint)
      {
        nextMo = nextMo.NextMo;
        if (nextMo == startPnt || nextMo == null)
        {
          return false;
        }
      }
      return true;
    }

    /// <summary>
    /// Needs a closed figure, since IsClockWise throws on an open one. Each End node that
    /// IsCornerApplicable accepts is replaced by its two chamfer points, and the other nodes are
    /// copied as they are. count reports how many corners were cut. The result is a new closed
    /// figure, and this figure's nodes are not relinked.
    /// </summary>
    public SuPathFigure CreateChamferFigure(out int count, double distance, SuCornerType mode)
    {
      List<SuPathPoint> list = new List<SuPathPoint>();
      count = 0;
      bool clockWise = IsClockWise(new SuTransform());
      foreach (SuPathPoint current in GetPointList())
      {
        double startAngle;
        double stopAngle;
        double cornerAngle;
        if (current != null && current.IsEndPoint() && current.PrevMo != null && current.NextMo != null && IsCornerApplicable(distance, mode, clockWise, current, out startAngle, out stopAngle, out cornerAngle))
        {
          AddChamferPoints(distance, list, current, startAngle, stopAngle);
          count++;
        }
        else
        {
          list.Add(current);
        }
      }
      int startIndex = FindStartIndex(list);
      SuPathFigure suPathFigure = new SuPathFigure(list[startIndex].Value);
      BuildFigure(list, startIndex, ref suPathFigure);
      suPathFigure.Close();
      return suPathFigure;
    }

    /// <summary>
    /// Lists every node's point after tfm, Control handles included, following NextMo until the
    /// walk wraps or ends.
    /// </summary>
    public List<StPoint> CreatePointLst(SuTransform tfm)
    {
      List<StPoint> list = new List<StPoint>();
      SuPathPoint suPathPoint = startPnt;
      do
      {
        list.Add(tfm.Transform(suPathPoint.Value));
        suPathPoint = suPathPoint.NextMo;
      }
      while (suPathPoint != startPnt && suPathPoint != null);
      return list;
    }

    /// <summary>
    /// Follows the same flow as CreateChamferFigure, except that a counterclockwise figure is first
    /// reversed in place. This changes this figure's direction as a side effect and lets
    /// AddRoundedCornerPoints rely on clockwise order for its sweep sign.
    /// </summary>
    public SuPathFigure CreateRoundedCornerFigure(out int count, double distance, SuCornerType mode)
    {
      List<SuPathPoint> list = new List<SuPathPoint>();
      count = 0;
      bool clockWise = IsClockWise(new SuTransform());
      if (!clockWise)
      {
        Reverse();
        clockWise = !clockWise;
      }
      foreach (SuPathPoint current in GetPointList())
      {
        double startAngle;
        double stopAngle;
        double cornerAngle;
        if (current != null && current.IsEndPoint() && current.PrevMo != null && current.NextMo != null && IsCornerApplicable(distance, mode, clockWise, current, out startAngle, out stopAngle, out cornerAngle))
        {
          AddRoundedCornerPoints(distance, list, current, startAngle, stopAngle, cornerAngle);
          count++;
        }
        else
        {
          list.Add(current);
        }
      }
      // Ties the list into a ring so BuildFigure sees the arc nodes' Control predecessors. This
      // also relinks this figure's own nodes held in the list.
      LinkPoints(list);
      int startIndex = FindStartIndex(list);
      SuPathFigure suPathFigure = new SuPathFigure(list[startIndex].Value);
      BuildFigure(list, startIndex, ref suPathFigure);
      suPathFigure.Close();
      return suPathFigure;
    }

    /// <summary>
    /// Makes a segment for every End node after the start, each ending at that node. The loop
    /// leaves nextMo at startPnt for a ring and at null for an open chain, so the check after the
    /// loop adds the ring's closing segment, which ends at the start node. Segments whose first and
    /// last points coincide are dropped; this is judged by the ends only, so a curved loop with
    /// equal ends is dropped too.
    /// </summary>
    public List<StSegment> CreateSegmentLst(SuTransform tfm)
    {
      List<StSegment> list = new List<StSegment>();
      SuPathPoint nextMo = startPnt;
      for (nextMo = nextMo.NextMo; nextMo != null && nextMo != startPnt; nextMo = nextMo.NextMo)
      {
        if (nextMo != null && nextMo.IsEndPoint())
        {
          StSegment stSegment = CreateSegment(nextMo, tfm);
          StVector stVector = stSegment.PntFirst - stSegment.PntLast;
          if (stVector.Length > 0.0)
          {
            list.Add(stSegment);
          }
        }
      }
      if (nextMo != null && nextMo.IsEndPoint())
      {
        StSegment stSegment = CreateSegment(nextMo, tfm);
        StVector stVector = stSegment.PntFirst - stSegment.PntLast;
        if (stVector.Length > 0.0)
        {
          list.Add(stSegment);
        }
      }
      return list;
    }

    public StFigure CreateStFigure(SuTransform tfm)
    {
      return new StFigure(CreateSegmentLst(tfm));
    }

    /// <summary>
    /// Compares only End nodes, starting with the start node. On equal distances the earlier node
    /// wins, because the test is strictly less than.
    /// </summary>
    public SuPathPoint FindClosestPointOnFigure(StPoint pnt)
    {
      double minDistance = (pnt - startPnt.Value).Length;
      SuPathPoint result = startPnt;
      SuPathPoint nextMo = startPnt.NextMo;
      while (nextMo != null && nextMo != startPnt)
      {
        if (nextMo.IsEndPoint())
        {
          StVector stVector = pnt - nextMo.Value;
          double length = stVector.Length;
          if (length < minDistance)
          {
            minDistance = length;
            result = nextMo;
          }
        }
        nextMo = nextMo.NextMo;
      }

      return result;
    }

    /// <summary>
    /// The box starts as a zero-size rectangle at the transformed start point and takes in each
    /// segment's box, so a figure with no segments gives just that point.
    /// </summary>
    public StRect GetBoundingBox(SuTransform tfm)
    {
      StRect result = new StRect(tfm.Transform(StartPnt.Value), new StSize(0.0, 0.0));
      foreach (StSegment current in CreateSegmentLst(tfm))
      {
        result.Union(current.BoundingBox);
      }
      return result;
    }

    /// <summary>
    /// Merges intersections from all segments and skips any hit within dMinDistanceIntersections of
    /// one already found, so a vertex shared by two segments is reported once. With
    /// bIgnoreTangentPoints, a hit on a segment's first or last point is checked against the
    /// neighbouring segment. If both leave the vertex on the same side of the line, the path only
    /// touches the line there and the point is skipped.
    /// </summary>
    public List<StPoint> GetIntersections(StLine line, double dMinDistanceIntersections, double dCalculationErrorConstant, bool bSegmentOnly = true, bool bIgnoreTangentPoints = false)
    {
      List<StPoint> list = new List<StPoint>();
      StVector directionVector = line.PntLast - line.PntFirst;
      List<StSegment> allSegments = CreateSegmentLst(new SuTransform());
      for (int i = 0; i < allSegments.Count; i++)
      {
        StSegment stSegment = allSegments[i];
        StLine stLine = stSegment as StLine;
        if (stLine != null)
        {
          StPoint? lineIntersection = stLine.Intersect(line, bSegmentOnly, 0.0);
          if (lineIntersection.HasValue)
          {
            if (!list.Any((StPoint pntInter) => (pntInter - lineIntersection.Value).Length <= dMinDistanceIntersections))
            {
              if (bIgnoreTangentPoints)
              {
                if (lineIntersection.Value.DistanceTo(stLine.PntFirst) <= ElriNiaConstants.VerySmallError)
                {
                  // The first segment of an open figure has no predecessor, so a hit at its start
                  // is kept; on a ring the check wraps to the last segment.
                  if (IsClosed || i != 0)
                  {
                    StSegment previousSegment = (i == 0) ? allSegments[allSegments.Count - 1] : allSegments[i - 1];
                    StVector previousDirection = previousSegment.PntFirst - lineIntersection.Value;
                    StBezier previousBezier = previousSegment as StBezier;
                    // When the previous segment is a curve, its last handle gives its direction at
                    // the vertex instead of its far end.
                    if (previousBezier != null)
                    {
                      previousDirection = previousBezier.ControlPoint3 - lineIntersection.Value;
                    }
                    StVector direction = stLine.PntLast - lineIntersection.Value;
                    if (IsOnSameSide(directionVector, previousDirection, direction))
                    {
                      continue;
                    }
                  }
                }
                else if (lineIntersection.Value.DistanceTo(stLine.PntLast) <= ElriNiaConstants.VerySmallError && (IsClosed || i != allSegments.Count - 1))
                {
                  // Mirrors the start case: the next segment supplies the other side, using its
                  // first handle when it is a curve. The last segment of an open figure keeps the
                  // hits at its end.
                  StSegment nextSegment = (i == allSegments.Count - 1) ? allSegments[0] : allSegments[i + 1];
                  StVector nextDirection = nextSegment.PntLast - lineIntersection.Value;
                  StVector direction = stLine.PntFirst - lineIntersection.Value;
                  StBezier nextBezier = nextSegment as StBezier;
                  if (nextBezier != null)
                  {
                    nextDirection = nextBezier.ControlPoint2 - lineIntersection.Value;
                  }
                  if (IsOnSameSide(directionVector, direction, nextDirection))
                  {
                    continue;
                  }
                }
              }
              list.Add(lineIntersection.Value);
            }
          }
        }
        else
        {
          StBezier bezier = stSegment as StBezier;
          if (bezier != null)
          {
            // Curve hits go through the same duplicate and touch tests. The curve's own handles
            // stand for its direction at the vertex: ControlPoint2 at its start and ControlPoint3
            // at its end.
            foreach (StPoint curveIntersection in bezier.Intersect(line, bSegmentOnly, dCalculationErrorConstant))
            {
              if (list.Any((StPoint pntInter) => (pntInter - curveIntersection).Length <= dMinDistanceIntersections))
              {
                continue;
              }
              if (bIgnoreTangentPoints)
              {
                if (curveIntersection.DistanceTo(bezier.PntFirst) <= ElriNiaConstants.VerySmallError)
                {
                  if (IsClosed || i != 0)
                  {
                    StSegment previousSegment = (i == 0) ? allSegments[allSegments.Count - 1] : allSegments[i - 1];
                    StVector previousDirection = previousSegment.PntFirst - curveIntersection;
                    StBezier previousBezier = previousSegment as StBezier;
                    if (previousBezier != null)
                    {
                      previousDirection = previousBezier.ControlPoint3 - curveIntersection;
                    }
                    StVector direction = bezier.ControlPoint2 - curveIntersection;
                    if (IsOnSameSide(directionVector, previousDirection, direction))
                    {
                      continue;
                    }
                  }
                }
                else if (curveIntersection.DistanceTo(bezier.PntLast) <= ElriNiaConstants.VerySmallError && (IsClosed || i != allSegments.Count - 1))
                {
                  StSegment nextSegment = (i == allSegments.Count - 1) ? allSegments[0] : allSegments[i + 1];
                  StVector nextDirection = nextSegment.PntLast - curveIntersection;
                  StVector direction = bezier.ControlPoint3 - curveIntersection;
                  StBezier nextBezier = nextSegment as StBezier;
                  if (nextBezier != null)
                  {
                    nextDirection = nextBezier.ControlPoint2 - curveIntersection;
                  }
                  if (IsOnSameSide(directionVector, direction, nextDirection))
                  {
                    continue;
                  }
                }
              }
              list.Add(curveIntersection);
            }
          }
        }
      }
      return list;
    }

    /// <summary>
    /// Gives the direction from the start node toward the next point that differs from it.
    /// </summary>
    public StVector? GetOrientationVector()
    {
      return GetOrientationVectorFromSpecificPoint(StartPnt, isReversed: false);
    }

    /// <summary>
    /// Returns null when pathPoint is null or has no neighbour in the chosen direction; otherwise
    /// FindOrientationVector searches onward for a usable direction.
    /// </summary>
    public StVector? GetOrientationVectorFromSpecificPoint(SuPathPoint pathPoint, bool isReversed)
    {
      if (pathPoint == null)
      {
        return null;
      }
      SuPathPoint suPathPoint = isReversed ? pathPoint.PrevMo : pathPoint.NextMo;
      if (suPathPoint == null)
      {
        return null;
      }
      return FindOrientationVector(pathPoint, suPathPoint, isReversed);
    }

    /// <summary>
    /// Starts at 1 for the start node and counts nodes until the walk wraps or ends, so a one-node
    /// figure gives 1.
    /// </summary>
    public int GetPntCnt()
    {
      int count = 1;
      for (SuPathPoint suPathPoint = startPnt.NextMo; suPathPoint != null && suPathPoint != startPnt; suPathPoint = suPathPoint.NextMo)
      {
        count++;
      }
      return count;
    }

    public List<SuPathPoint> GetPointList()
    {
      List<SuPathPoint> list = new List<SuPathPoint>();
      SuPathPoint suPathPoint = startPnt;
      list.Add(startPnt);
      for (suPathPoint = suPathPoint.NextMo; suPathPoint != null && suPathPoint != startPnt; suPathPoint = suPathPoint.NextMo)
      {
        list.Add(suPathPoint);
      }
      return list;
    }

    /// <summary>
    /// The start node is added without a type check; after it, only End nodes are listed.
    /// </summary>
    public List<SuPathPoint> GetPossibleStartPntLst()
    {
      List<SuPathPoint> list = new List<SuPathPoint>();
      SuPathPoint suPathPoint = startPnt;
      list.Add(suPathPoint);
      for (suPathPoint = suPathPoint.NextMo; suPathPoint != null && suPathPoint != startPnt; suPathPoint = suPathPoint.NextMo)
      {
        if (suPathPoint != null && suPathPoint.IsEndPoint())
        {
          list.Add(suPathPoint);
        }
      }
      return list;
    }

    /// <summary>
    /// True once the start node has a successor.
    /// </summary>
    public bool HasPathData()
    {
      return startPnt.NextMo != null;
    }

    /// <summary>
    /// Needs a ring and throws NotSupportedException otherwise. Sums (x2 - x1)(y2 + y1) over every
    /// link after tfm, handles included; a positive sum means clockwise with y pointing up. The
    /// square (0,0), (0,1), (1,1), (1,0) gives 0 + 2 + 0 + 0 = 2, so it is clockwise. A mirroring
    /// tfm flips the answer.
    /// </summary>
    public bool IsClockWise(SuTransform tfm)
    {
      SuPathPoint next = startPnt.NextMo;
      SuPathPoint current = startPnt;
      if (!IsClosed)
      {
        throw new NotSupportedException();
      }
      double sum = 0.0;
      do
      {
        StPoint currentPnt = tfm.Transform(current.Value);
        StPoint nextPnt = tfm.Transform(next.Value);
        sum += (nextPnt.X - currentPnt.X) * (nextPnt.Y + currentPnt.Y);
        current = current.NextMo;
        next = (current != null) ? current.NextMo : null;
      }
      while (current != startPnt);

      return sum > 0.0;
    }

    /// <summary>
    /// Compares only figures made of exactly one segment each; anything else returns false without
    /// a comparison.
    /// </summary>
    public bool IsDoubleLineOrBezier(double dMargin, SuTransform tfm, SuPathFigure pathFigureCompare)
    {
      List<StSegment> segments = CreateSegmentLst(tfm);
      if (segments.Count != 1)
      {
        return false;
      }
      List<StSegment> compareSegments = pathFigureCompare.CreateSegmentLst(tfm);
      if (compareSegments.Count == 1)
      {
        return segments[0].IsDouble(compareSegments[0], dMargin);
      }
      return false;
    }

    /// <summary>
    /// True when no node, the start included, is a Control node, meaning the figure has only
    /// straight edges.
    /// </summary>
    public bool IsFlattened()
    {
      SuPathPoint suPathPoint = startPnt;
      do
      {
        if (suPathPoint.IsControlPoint())
        {
          return false;
        }
        suPathPoint = suPathPoint.NextMo;
      }
      while (suPathPoint != null && suPathPoint != startPnt);
      return true;
    }

    public void PocketConnect(SuPathFigure moFigure, SuPocketConnectMode eMode)
    {
      // This figure's end is replaced by a copy, and so is the end of the other figure, so that
      // closed rings become open before they are spliced. ClosestPossibleStartPoint turns the other figure so
      // it starts at its nearest end point; EndPoint reverses it.
      SuPathPoint suPathPoint = endPnt;
      endPnt = endPnt.PrevMo;
      endPnt.DisconnectFromNext();
      endPnt.Append(new SuPathPoint(suPathPoint.Value, suPathPoint.PointType));
      endPnt = endPnt.NextMo;
      if (eMode == SuPocketConnectMode.ClosestPossibleStartPoint)
      {
        SuPathPoint item = moFigure.FindClosestPointOnFigure(endPnt.Value);
        moFigure.SetStartPnt(item);
      }
      else if (eMode == SuPocketConnectMode.EndPoint)
      {
        moFigure.Reverse();
      }
      SuPathPoint figureEnd = moFigure.endPnt;
      moFigure.endPnt = moFigure.EndPnt.PrevMo;
      moFigure.endPnt.Append(new SuPathPoint(figureEnd.Value, figureEnd.PointType));
      moFigure.endPnt = moFigure.endPnt.NextMo;
      // This figure's end now links to moFigure's start, and moFigure's end becomes this end, so
      // both figures share moFigure's nodes. Each end needs a predecessor for the cut-open steps
      // above, so both figures need at least one segment.
      endPnt.Append(moFigure.StartPnt);
      endPnt = moFigure.EndPnt;
    }

    /// <summary>
    /// Drops the last node of an open figure; a ring is left unchanged.
    /// </summary>
    public void PopEndPointIfOpen()
    {
      if (!IsClosed)
      {
        SuPathPoint prevMo = endPnt.PrevMo;
        endPnt.Disconnect();
        endPnt = prevMo;
      }
    }

    /// <summary>
    /// Unlike AddVectorSegment, only an exact match with the start is ignored. A ring is cut open
    /// first, and the new node then becomes the start.
    /// </summary>
    public void PrependVectorSegment(StPoint pntTo)
    {
      StPoint start = startPnt.Value;
      if (pntTo == start)
      {
        return;
      }
      OpenFigure();
      SuPathPoint suPathPoint = new SuPathPoint(pntTo, SuPathPointType.End);
      suPathPoint.Append(startPnt);
      startPnt = suPathPoint;
    }

    /// <summary>
    /// Removes End nodes that lie within dMarge of the line through their nearest kept End
    /// neighbours, and returns how many were removed. Passes repeat until one removes nothing. A
    /// node next to a Control node is never removed, because the neighbour search stops there.
    /// Example: for the open chain (0,0), (1,0), (2,0.001), (3,0) with dMarge 0.01, (1,0) is
    /// dropped against (0,0)–(2,0.001), then (2,0.001) is dropped against (0,0)–(3,0) with (1,0)
    /// rechecked, leaving two nodes and returning 2.
    /// </summary>
    public int ReduceNodes(double dMarge)
    {
      int pntCnt = GetPntCnt();
      // Two nodes or fewer leave nothing to drop.
      if (pntCnt <= 2)
      {
        return 0;
      }
      bool isClosed = IsClosed;
      bool[] removed = new bool[pntCnt];
      for (int j = 0; j < pntCnt; j++)
      {
        removed[j] = false;
      }
      SuPathPoint[] nodes = new SuPathPoint[pntCnt];
      SuPathPoint suPathPoint = startPnt;
      int index = 0;
      do
      {
        nodes[index] = suPathPoint;
        suPathPoint = suPathPoint.NextMo;
        index++;
      }
      while (suPathPoint != null && suPathPoint != startPnt);
      List<SuPathPoint> skipped = new List<SuPathPoint>
      {
        Capacity = pntCnt
      };
      bool changed;
      do
      {
        changed = false;
        for (int k = 0; k < pntCnt; k++)
        {
          if (removed[k])
          {
            continue;
          }
          SuPathPoint node = nodes[k];
          if (node == null || !node.IsEndPoint())
          {
            continue;
          }
          skipped.Clear();
          SuPathPoint previous = null;
          // On a ring, index -1 wraps to the last node. On an open chain, node 0 gets no previous
          // neighbour, so it is kept.
          int t = k - 1;
          if (isClosed && t < 0)
          {
            t = pntCnt - 1;
          }
          while (t >= 0)
          {
            SuPathPoint candidate = nodes[t];
            if (candidate == null || !candidate.IsEndPoint())
            {
              break;
            }
            if (!removed[t])
            {
              previous = candidate;
              break;
            }
            // Already-removed nodes passed along the way are collected, because the new line must
            // still cover them.
            skipped.Add(candidate);
            t--;
            if (t < 0)
            {
              t = pntCnt - 1;
            }
            // Stops if the scan comes all the way round to k itself.
            if (t == k)
            {
              break;
            }
          }
          if (previous == null)
          {
            continue;
          }
          SuPathPoint next = null;
          // Same scan going forward; on an open chain the last node gets no next neighbour, so it
          // is kept.
          t = k + 1;
          if (isClosed && t >= pntCnt)
          {
            t = 0;
          }
          while (t < pntCnt)
          {
            SuPathPoint candidate = nodes[t];
            if (candidate == null || !candidate.IsEndPoint())
            {
              break;
            }
            if (!removed[t])
            {
              next = candidate;
              break;
            }
            skipped.Add(candidate);
            t++;
            if (t >= pntCnt)
            {
              t = 0;
            }
            if (t == k)
            {
              break;
            }
          }
          if (next == null || !previous.IsEndPoint() || !next.IsEndPoint() || !IsOnLine(node, next, previous, dMarge))
          {
            continue;
          }
          bool allOnLine = true;
          foreach (SuPathPoint item in skipped)
          {
            if (!IsOnLine(item, next, previous, dMarge))
            {
              allOnLine = false;
              break;
            }
          }
          if (!allOnLine)
          {
            continue;
          }
          removed[k] = true;
          changed = true;
        }
      }
      while (changed);

      int removedCount = 0;
      int minRemaining = 2;
      if (isClosed)
      {
        minRemaining = 3;
      }
      // If too few nodes would survive (fewer than 2 when open, 3 when closed), nothing is removed
      // and 0 is returned.
      if (removed.Count((bool item) => !item) < minRemaining)
      {
        return removedCount;
      }
      for (int l = 0; l < pntCnt; l++)
      {
        if (!removed[l])
        {
          continue;
        }
        SuPathPoint node = nodes[l];
        SuPathPoint prevMo = node.PrevMo;
        SuPathPoint nextMo = node.NextMo;
        if (nextMo == null || prevMo == null)
        {
          throw new NotSupportedException();
        }
        // Unlinks the node and joins its neighbours; a removed start or end hands its role to its
        // predecessor.
        node.Disconnect();
        prevMo.Append(nextMo);
        if (node == startPnt)
        {
          startPnt = prevMo;
        }
        if (node == endPnt)
        {
          endPnt = prevMo;
        }
        removedCount++;
      }
      return removedCount;
    }

    /// <summary>
    /// Examines End nodes whose neighbours on both sides are End nodes, comparing positions after
    /// tfm and rounding; the stored values themselves are not rounded. A node is removed when it
    /// rounds onto its next neighbour, or when the rounded incoming edge turns further from the
    /// true incoming edge than the rounded edge that skips the node. RemovePoint keeps the start
    /// and end of an open figure, and errors from the angle test are ignored.
    /// </summary>
    public void RemoveBadRoundingVectors(SuTransform tfm)
    {
      if (GetPntCnt() <= 2)
      {
        return;
      }
      SuPathPoint suPathPoint = StartPnt;
      do
      {
        // The successor is read before any removal so the walk can continue after this node is
        // unlinked.
        SuPathPoint nextMo = suPathPoint.NextMo;
        if (suPathPoint.IsEndPoint() && suPathPoint.NextMo != null && suPathPoint.NextMo.IsEndPoint() && suPathPoint.PrevMo != null && suPathPoint.PrevMo.IsEndPoint())
        {
          StPoint pnt = tfm.Transform(suPathPoint.Value);
          StPoint rounded = pnt.Round();
          StPoint previous = tfm.Transform(suPathPoint.PrevMo.Value);
          StPoint roundedPrevious = previous.Round();
          StPoint next = tfm.Transform(nextMo.Value);
          StPoint roundedNext = next.Round();
          if (roundedNext == rounded)
          {
            RemovePoint(suPathPoint);
          }
          else
          {
            try
            {
              StVector incoming = pnt - previous;
              StVector roundedIncoming = rounded - roundedPrevious;
              StVector roundedToNext = roundedNext - roundedPrevious;
              if (incoming.Length > ElriNiaConstants.SmallError && roundedIncoming.Length > ElriNiaConstants.SmallError && roundedToNext.Length > ElriNiaConstants.SmallError && Math.Abs(StVector.AngleBetween(incoming, roundedIncoming)) > Math.Abs(StVector.AngleBetween(incoming, roundedToNext)))
              {
                RemovePoint(suPathPoint);
              }
            }
            catch
            {
            }
          }
        }
        suPathPoint = nextMo;
      }
      while (suPathPoint != null && suPathPoint != StartPnt);
    }

    /// <summary>
    /// A node from another figure is ignored.
    /// </summary>
    public void RemoveNode(SuPathPoint moNode)
    {
      if (Contains(moNode))
      {
        RemovePoint(moNode);
      }
    }

    /// <summary>
    /// Calls Swap on each node and steps on through PrevMo, then start and end trade places. The
    /// end must be an End node, and that check happens only after the links are swapped.
    /// </summary>
    public void Reverse()
    {
      SuPathPoint point = startPnt;
      point.Swap();
      point = point.PrevMo;
      while (point != null && point != startPnt)
      {
        point.Swap();
        point = point.PrevMo;
      }
      SuPathPoint oldStart = startPnt;
      if (endPnt == null || !endPnt.IsEndPoint())
      {
        throw new Exception(ResourceCrypto.ResourceDecryptor.LoadResourceString(30));
      }
      startPnt = endPnt;
      endPnt = oldStart;
    }

    /// <summary>
    /// Rounds every stored value in place, handles included.
    /// </summary>
    public void Round()
    {
      SuPathPoint suPathPoint = StartPnt;
      do
      {
        suPathPoint.Value = suPathPoint.Value.Round();
        suPathPoint = suPathPoint.NextMo;
      }
      while (suPathPoint != null && suPathPoint != StartPnt);
    }

    /// <summary>
    /// On a ring, value becomes both start and end when IsSibling accepts it. On an open figure,
    /// only choosing the end node has an effect, and it reverses the figure. Any other value leaves
    /// the figure unchanged.
    /// </summary>
    public void SetStartPnt(SuPathPoint value)
    {
      if (startPnt != value && IsClosed && startPnt.IsSibling(value))
      {
        startPnt = value;
        endPnt = value;
        return;
      }
      if (!IsClosed && value == endPnt)
      {
        Reverse();
      }
    }

    /// <summary>
    /// Cuts the transformed segments at the quadrangle and sorts each piece as inside or outside by
    /// the centre of its bounding box. Consecutive pieces on one side go into one figure, and a
    /// switch of side flushes the other side's figure into its list. Pieces whose box is under
    /// VerySmallError in both width and height are skipped. Afterwards the first and last figure of
    /// each list are joined when their ends are within margin, which rejoins a run split where the
    /// figure starts. With bInsideOnly, lstFigureOutside is null.
    /// </summary>
    public void Split(double margin, bool bInsideOnly, SuTransform tfm, StQuadrangle q, out List<SuPathFigure> lstFigureInside, out List<SuPathFigure> lstFigureOutside)
    {
      lstFigureInside = new List<SuPathFigure>();
      if (!bInsideOnly)
      {
        lstFigureOutside = new List<SuPathFigure>();
      }
      else
      {
        lstFigureOutside = null;
      }
      SuPathFigure insideFigure = null;
      SuPathFigure outsideFigure = null;
      foreach (StSegment item in CreateSegmentLst(tfm))
      {
        StRect boundingBox = item.BoundingBox;
        StPoint center = boundingBox.Center();
        StRect boundingBox2 = item.BoundingBox;
        if (boundingBox2.Width < ElriNiaConstants.VerySmallError && boundingBox2.Height < ElriNiaConstants.VerySmallError)
        {
          continue;
        }
        List<StSegment> pieces = item.BreakAtIntersections(q, 0.0);
        // No pieces means the segment was not cut, so its box centre alone decides its side.
        if (pieces.Count <= 0 && q.Contains(center))
        {
          AppendSegment(ref insideFigure, item);
          if (!bInsideOnly)
          {
            FlushFigure(ref outsideFigure, lstFigureOutside);
          }
        }
        else if (pieces.Count > 0)
        {
          foreach (StSegment piece in pieces)
          {
            boundingBox = piece.BoundingBox;
            StPoint pieceCenter = boundingBox.Center();
            boundingBox = piece.BoundingBox;
            if (boundingBox.Width < ElriNiaConstants.VerySmallError && boundingBox.Height < ElriNiaConstants.VerySmallError)
            {
              continue;
            }
            if (q.Contains(pieceCenter))
            {
              AppendSegment(ref insideFigure, piece);
              if (!bInsideOnly)
              {
                FlushFigure(ref outsideFigure, lstFigureOutside);
              }
            }
            else
            {
              FlushFigure(ref insideFigure, lstFigureInside);
              if (!bInsideOnly)
              {
                AppendSegment(ref outsideFigure, piece);
              }
            }
          }
        }
        else
        {
          FlushFigure(ref insideFigure, lstFigureInside);
          if (!bInsideOnly)
          {
            AppendSegment(ref outsideFigure, item);
          }
        }
      }
      FlushFigure(ref insideFigure, lstFigureInside);
      if (!bInsideOnly)
      {
        FlushFigure(ref outsideFigure, lstFigureOutside);
        JoinFirstAndLastFigure(lstFigureInside, margin, false);
        JoinFirstAndLastFigure(lstFigureOutside, margin, false);
      }
      else
      {
        JoinFirstAndLastFigure(lstFigureInside, margin, false);
      }
    }

    /// <summary>
    /// Uses the same scheme as the quadrangle overload but tests rounded bounding boxes. A segment
    /// whose box lies wholly in rect is inside, one whose box misses rect is outside, and only
    /// overlapping ones are broken at the edges. Ends are joined only when they round to the same
    /// point.
    /// </summary>
    public void Split(bool bInsideOnly, SuTransform tfm, StRect rect, out List<SuPathFigure> lstFigureInside, out List<SuPathFigure> lstFigureOutside)
    {
      lstFigureInside = new List<SuPathFigure>();
      if (!bInsideOnly)
      {
        lstFigureOutside = new List<SuPathFigure>();
      }
      else
      {
        lstFigureOutside = null;
      }
      SuPathFigure insideFigure = null;
      SuPathFigure outsideFigure = null;
      foreach (StSegment item in CreateSegmentLst(tfm))
      {
        StRect boundingBox = item.BoundingBox;
        StRect box = boundingBox.Round();
        if (box.Width < ElriNiaConstants.VerySmallError && box.Height < ElriNiaConstants.VerySmallError)
        {
          continue;
        }
        if (rect.Contains(box))
        {
          AppendSegment(ref insideFigure, item);
          if (!bInsideOnly)
          {
            FlushFigure(ref outsideFigure, lstFigureOutside);
          }
        }
        else if (rect.IntersectsWith(box))
        {
          List<StSegment> pieces = item.BreakAtIntersections(rect, 0.0);
          foreach (StSegment piece in pieces)
          {
            boundingBox = piece.BoundingBox;
            StRect pieceBox = boundingBox.Round();
            if (pieceBox.Width < ElriNiaConstants.VerySmallError && pieceBox.Height < ElriNiaConstants.VerySmallError)
            {
              continue;
            }
            if (rect.Contains(pieceBox))
            {
              AppendSegment(ref insideFigure, piece);
              if (!bInsideOnly)
              {
                FlushFigure(ref outsideFigure, lstFigureOutside);
              }
            }
            else
            {
              FlushFigure(ref insideFigure, lstFigureInside);
              if (!bInsideOnly)
              {
                AppendSegment(ref outsideFigure, piece);
              }
            }
          }
          // A box that overlaps rect but yields no pieces goes to the outside list whole.
          if (pieces.Count <= 0)
          {
            FlushFigure(ref insideFigure, lstFigureInside);
            if (!bInsideOnly)
            {
              AppendSegment(ref outsideFigure, item);
            }
          }
        }
        else
        {
          FlushFigure(ref insideFigure, lstFigureInside);
          if (!bInsideOnly)
          {
            AppendSegment(ref outsideFigure, item);
          }
        }
      }
      FlushFigure(ref insideFigure, lstFigureInside);
      if (!bInsideOnly)
      {
        FlushFigure(ref outsideFigure, lstFigureOutside);
        JoinFirstAndLastFigure(lstFigureInside, 0.0, true);
        JoinFirstAndLastFigure(lstFigureOutside, 0.0, true);
      }
      else
      {
        JoinFirstAndLastFigure(lstFigureInside, 0.0, true);
      }
    }

    /// <summary>
    /// Changes every stored value in place; an identity transform is skipped.
    /// </summary>
    public void Transform(SuTransform tfm)
    {
      if (tfm.IsIdentity)
      {
        return;
      }

      SuPathPoint suPathPoint = startPnt;
      do
      {
        suPathPoint.Value = tfm.Transform(suPathPoint.Value);
        suPathPoint = suPathPoint.NextMo;
      }
      while (suPathPoint != null && suPathPoint != startPnt);
    }
  }
}
