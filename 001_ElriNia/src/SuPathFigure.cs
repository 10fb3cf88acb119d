using ElriNia.Converters;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ElriNia
{
  [Serializable]
  public partial class SuPathFigure
  {
    private bool hasLeadInLeadOut;
    private SuPathPoint endPnt;
    private SuPathPoint startPnt;

    public SuPathFigure(StPoint start)
    {
      startPnt = new SuPathPoint(start, SuPathPointType.End);
      endPnt = startPnt;
    }

    private static void AddChamferPoints(double distance, List<SuPathPoint> points, SuPathPoint corner, double startAngle, double stopAngle)
    {
      double num = Math.Cos(startAngle) * distance;
      double num2 = Math.Sin(startAngle) * distance;
      double num3 = Math.Cos(stopAngle) * distance;
      double num4 = Math.Sin(stopAngle) * distance;
      StPoint value = new StPoint(corner.Value.X + num, corner.Value.Y + num2);
      StPoint value2 = new StPoint(corner.Value.X + num3, corner.Value.Y + num4);
      points.Add(new SuPathPoint(value, SuPathPointType.End));
      points.Add(new SuPathPoint(value2, SuPathPointType.End));
    }

    private static void AddRoundedCornerPoints(double distance, List<SuPathPoint> points, SuPathPoint corner, double startAngle, double stopAngle, double cornerAngle)
    {
      double num = Math.Cos(startAngle) * distance;
      double num2 = Math.Sin(startAngle) * distance;
      double num3 = Math.Cos(stopAngle) * distance;
      double num4 = Math.Sin(stopAngle) * distance;
      StPoint startPoint = new StPoint(corner.Value.X + num, corner.Value.Y + num2);
      StPoint value = new StPoint(corner.Value.X + num3, corner.Value.Y + num4);
      // For a right-angle corner, stepping from the stop point along the start direction reaches
      // the square's corner opposite the original corner. With distance 2, a corner at (0,0), a
      // start direction along +X and a stop direction along +Y, this gives start (2,0), value
      // (0,2) and end (2,2).
      StPoint endPoint = new StPoint(value.X + num, value.Y + num2);
      // The sweep is 90 degrees with its sign set by the corner side: inside corners (angle above
      // pi) turn the other way from outside ones.
      int num5 = -90;
      if (cornerAngle > 3.141592653589793)
      {
        num5 = 90;
      }
      foreach (StBezier item in new Arc(startPoint, endPoint, num5).ToBezier())
      {
        // Every Bezier is written as end, control, control, end, so a following Bezier repeats the
        // previous end point. BuildFigure reads a segment only where an end point has two controls
        // before it.
        points.Add(new SuPathPoint(item.ControlPoint1, SuPathPointType.End));
        points.Add(new SuPathPoint(item.ControlPoint2, SuPathPointType.Control));
        points.Add(new SuPathPoint(item.ControlPoint3, SuPathPointType.Control));
        points.Add(new SuPathPoint(item.EndPoint, SuPathPointType.End));
      }
    }

    private static void BuildFigure(List<SuPathPoint> points, int startIndex, ref SuPathFigure figure)
    {
      bool flag = false;
      int j = startIndex;
      bool flag2 = false;
      while (!flag2)
      {
        SuPathPoint suPathPoint = points[j];
        // Points with a missing neighbour have not been relinked into the ring and are treated as
        // plain line ends.
        if (suPathPoint.PrevMo == null || suPathPoint.NextMo == null)
        {
          figure.AddVectorSegment(suPathPoint.Value);
        }
        else if (suPathPoint.IsEndPoint())
        {
          if (suPathPoint.PrevMo.IsControlPoint() && suPathPoint.PrevMo.PrevMo.IsControlPoint())
          {
            if (!flag)
            {
              flag = true;
              for (int k = 0; k < points.Count; k++)
              {
                SuPathPoint suPathPoint2 = (k == 0) ? points[0] : points[points.Count - k];
                if (suPathPoint2.IsEndPoint())
                {
                  figure = new SuPathFigure(suPathPoint2.Value);
                  break;
                }
              }
            }
            figure.AddBezierSegment(suPathPoint.PrevMo.PrevMo.Value, suPathPoint.PrevMo.Value, suPathPoint.Value);
          }
          else
          {
            flag = true;
            figure.AddVectorSegment(suPathPoint.Value);
          }
        }
        flag2 = ((startIndex == 0) ? (j == points.Count - 1) : (j == startIndex - 1));
        j = (j + 1) % points.Count;
      }
    }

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

    private static void LinkPoints(List<SuPathPoint> points)
    {
      for (int c = 0; c < points.Count; c++)
      {
        SuPathPoint suPathPoint = points[c];
        SuPathPoint mo = (c + 1 >= points.Count) ? points[0] : points[c + 1];
        suPathPoint.Append(mo);
      }
    }

    private static void JoinFirstAndLastFigure(List<SuPathFigure> figures, double margin, bool round = false)
    {
      if (figures.Count >= 2)
      {
        StPoint stPoint = figures[0].StartPnt.Value;
        if (round)
        {
          stPoint = stPoint.Round();
        }
        StPoint stPoint2 = figures[figures.Count - 1].EndPnt.Value;
        if (round)
        {
          stPoint2 = stPoint2.Round();
        }
        JoinIfClose(figures, margin, stPoint, stPoint2);
      }
    }

    private static void JoinIfClose(List<SuPathFigure> figures, double margin, StPoint start, StPoint end)
    {
      // When the ends are within margin and CanClose allows it, the last figure takes in the
      // first and moves into slot 0, so the count drops by one.
      if ((start - end).Length <= margin)
      {
        int index = figures.Count - 1;
        int num = 0;
        SuPathFigure suPathFigure = figures[index];
        SuPathFigure suPathFigure2 = figures[num];
        if (suPathFigure.CanClose(suPathFigure2))
        {
          suPathFigure.Close(suPathFigure2, false, true);
          figures[num] = figures[index];
          figures.RemoveAt(index);
        }
      }
    }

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

    private static void FlushFigure(ref SuPathFigure figure, List<SuPathFigure> figures)
    {
      if (figure != null)
      {
        figures.Add(figure);
      }
      figure = null;
    }

    private static double CalculateCornerAngle(StPoint previous, StPoint corner, StPoint next, bool clockWise, out double startAngle, out double stopAngle)
    {
      startAngle = Math.Atan2(previous.Y - corner.Y, previous.X - corner.X);
      stopAngle = Math.Atan2(next.Y - corner.Y, next.X - corner.X);
      double num = (clockWise ? (stopAngle - startAngle) : (startAngle - stopAngle));
      if (num < 0.0)
      {
        num += 6.283185307179586;
      }

      return num;
    }

    private static bool IsOnSameSide(StVector direction, StVector first, StVector second)
    {
      double num = StVector.AngleBetween(direction, first);
      double num2 = StVector.AngleBetween(direction, second);
      if (num > 0.0 == num2 > 0.0)
      {
        return true;
      }
      if (num == 0.0)
      {
        return true;
      }
      return num2 == 0.0;
    }

    private static bool IsOnLine(SuPathPoint point, SuPathPoint next, SuPathPoint previous, double margin)
    {
      StPoint value = previous.Value;
      StPoint value3 = point.Value;
      StPoint value2 = next.Value;
      StVector vector = value3 - value;
      // A point within margin of the previous point always counts as on the line.
      bool flag = vector.Length <= margin;
      if (flag)
      {
        return flag;
      }
      StLine stLine = new StLine(value, value2);
      return stLine.DistanceTo(value3, true, false) <= margin;
    }

    private static void AppendSegment(ref SuPathFigure figure, StSegment segment)
    {
      if (figure == null)
      {
        figure = new SuPathFigure(segment.PntFirst);
      }
      figure.AddSegment(segment);
    }

    private static bool IsCorner(SuPathPoint point, bool clockWise, out double startAngle, out double stopAngle, out double cornerAngle, SuCornerType mode)
    {
      StPoint value = point.Value;
      StVector vector = value - point.PrevMo.Value;
      StVector vector2 = point.NextMo.Value - value;
      double dDot = StVector.AngleBetween(vector, vector2);
      // 100 lies outside every Atan2 result and every corner angle, so these outputs only mean
      // anything when the method returns true.
      startAngle = 100.0;
      stopAngle = 100.0;
      cornerAngle = 100.0;
      int num = 5;
      if (!(Math.Abs(Math.Abs(dDot) - 90.0) <= Math.Abs(num)))
      {
        return false;
      }
      cornerAngle = CalculateCornerAngle(point.PrevMo.Value, point.Value, point.NextMo.Value, clockWise, out startAngle, out stopAngle);
      // Below pi the corner belongs to Outside and above pi to Inside, with the sense set by the
      // winding passed in; a corner of exactly pi matches no mode.
      if (cornerAngle < 3.141592653589793)
      {
        return mode == SuCornerType.Outside || mode == SuCornerType.All;
      }
      if (cornerAngle > 3.141592653589793)
      {
        return mode == SuCornerType.Inside || mode == SuCornerType.All;
      }
      return false;
    }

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

    private void OpenFigure()
    {
      // A closed figure has its last end sharing startPnt. The closing link is swapped for a
      // separate copy of the start, so appending can go on without changing the start point.
      if (IsClosed)
      {
        endPnt = endPnt.PrevMo;
        endPnt.DisconnectFromNext();
        endPnt.Append(new SuPathPoint(startPnt.Value, startPnt.PointType));
        endPnt = endPnt.NextMo;
      }
    }

    private void RemovePoint(SuPathPoint point)
    {
      // The ends of an open figure are never removed.
      if ((point == startPnt || point == endPnt) && !IsClosed)
      {
        return;
      }
      // On a closed figure the start point is moved to the next end point before the old one is
      // unlinked, so the figure keeps a valid anchor.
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

    private StVector? FindOrientationVector(SuPathPoint origin, SuPathPoint point, bool reversed)
    {
      SuPathPoint suPathPoint = point;
      StVector vector = suPathPoint.Value - origin.Value;
      // Skips coincident or NaN points until a vector with a direction is found, giving up at a
      // missing link or back at the origin; the last vector tried is returned even if invalid.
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

    public bool IsClosed
    {
      // Closed means the start and end are the same object and something links into it.
      get
      {
        if (object.ReferenceEquals(startPnt, endPnt))
        {
          return startPnt.PrevMo != null;
        }

        return false;
      }
    }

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
        startPnt = value;
      }
    }

    public void AddArcSegment(Arc stArc)
    {
      StPoint startPoint = stArc.StartPoint;
      // An arc not starting at the current end (tolerance 1e-10) is ignored without any error.
      if (startPoint.DistanceTo(endPnt.Value) > 1E-10)
      {
        return;
      }
      foreach (StBezier item in stArc.ToBezier())
      {
        AddBezierSegment(item.ControlPoint2, item.ControlPoint3, item.EndPoint);
      }
    }

    public void AddArcSegment(StEllipticalArc arc)
    {
      foreach (StBezier item in Converters.EllipticArcToBezierConverter.Convert(arc))
      {
        AddBezierSegment(item.ControlPoint2, item.ControlPoint3, item.EndPoint);
      }
    }

    public void AddBezierSegment(StPoint pntC1, StPoint pntC2, StPoint pntEnd)
    {
      StPoint value = startPnt.Value;
      // A curve ending on the start point closes the figure through startPnt instead of adding a
      // duplicate end node. A degenerate curve whose controls also sit on the start is dropped.
      if (Math.Abs(pntEnd.X - value.X) < 1E-10 && Math.Abs(pntEnd.Y - value.Y) < 1E-10)
      {
        if (pntC1.DistanceTo(value) < 1E-10 && pntC2.DistanceTo(value) < 1E-10)
        {
          return;
        }
        OpenFigure();
        SuPathPoint suPathPoint = new SuPathPoint(pntC1, SuPathPointType.Control);
        endPnt.Append(suPathPoint);
        SuPathPoint suPathPoint2 = new SuPathPoint(pntC2, SuPathPointType.Control);
        suPathPoint.Append(suPathPoint2);
        suPathPoint2.Append(startPnt);
        endPnt = startPnt;
        return;
      }
      OpenFigure();
      SuPathPoint suPathPoint4 = new SuPathPoint(pntC1, SuPathPointType.Control);
      endPnt.Append(suPathPoint4);
      SuPathPoint suPathPoint5 = new SuPathPoint(pntC2, SuPathPointType.Control);
      suPathPoint4.Append(suPathPoint5);
      endPnt = new SuPathPoint(pntEnd, SuPathPointType.End);
      suPathPoint5.Append(endPnt);
    }

    public SuPathFigure AddIntersectionPoints(IEnumerable<StLine> lines)
    {
      List<StSegment> list = CreateSegmentLst(new SuTransform());
      List<StSegment> list2 = new List<StSegment>();
      foreach (StSegment item in list)
      {
        List<StSegment> list3 = item.BreakAtIntersections(lines, 0.0);
        // Segments with no breaks are kept whole, otherwise the pieces go in, in order.
        if (list3.Count <= 1)
        {
          list2.Add(item);
        }
        else if (list3.Count > 0)
        {
          foreach (StSegment item2 in list3)
          {
            list2.Add(item2);
          }
        }
      }
      return SuPathFigureFactory.Create(new StFigure(list2));
    }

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

    public void AddVectorSegment(StPoint pntTo)
    {
      StPoint value = startPnt.Value;
      // A line back to the start of an already closed figure adds nothing; a line to within 1e-10
      // of the start closes it.
      if (IsClosed && pntTo == value)
      {
        return;
      }
      OpenFigure();
      if (Math.Abs(pntTo.X - value.X) < 1E-10 && Math.Abs(pntTo.Y - value.Y) < 1E-10)
      {
        Close();
        return;
      }
      SuPathPoint suPathPoint = new SuPathPoint(pntTo, SuPathPointType.End);
      endPnt.Append(suPathPoint);
      endPnt = suPathPoint;
    }

    public bool CanClose(SuPathFigure pathFigure)
    {
      // Both figures must be open and hold at least one segment.
      if (!IsClosed && startPnt.NextMo != null && !pathFigure.IsClosed)
      {
        return pathFigure.startPnt.NextMo != null;
      }
      return false;
    }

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
      // The joined figure's first point is skipped because it coincides with this figure's end;
      // that figure's points are relinked here, not copied.
      endPnt.Append(pathFigure.startPnt.NextMo);
      endPnt = pathFigure.endPnt;
    }

    public void Close()
    {
      if (!IsClosed && startPnt.NextMo != null)
      {
        try
        {
          // An end point lying on the start is dropped before linking, so the closed ring has no
          // zero-length edge; a control at the end keeps its curve.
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

    public SuPathFigure CreateChamferFigure(out int count, double distance, SuCornerType mode)
    {
      List<SuPathPoint> list = new List<SuPathPoint>();
      count = 0;
      // IsClockWise throws on an open figure, so chamfering needs a closed outline.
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
      int num = FindStartIndex(list);
      // The list holds new end points mixed with the original ring nodes, which keep their links.
      // BuildFigure rebuilds the figure from those links.
      SuPathFigure suPathFigure = new SuPathFigure(list[num].Value);
      BuildFigure(list, num, ref suPathFigure);
      suPathFigure.Close();
      return suPathFigure;
    }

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

    public SuPathFigure CreateRoundedCornerFigure(out int count, double distance, SuCornerType mode)
    {
      List<SuPathPoint> list = new List<SuPathPoint>();
      count = 0;
      bool clockWise = IsClockWise(new SuTransform());
      // Rounding works only on clockwise figures, so a counter-clockwise one is reversed in place
      // and the caller's figure is changed as well.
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
      // Relinking makes the new arc points and the old nodes one ring that BuildFigure can walk.
      LinkPoints(list);
      int num = FindStartIndex(list);
      SuPathFigure suPathFigure = new SuPathFigure(list[num].Value);
      BuildFigure(list, num, ref suPathFigure);
      suPathFigure.Close();
      return suPathFigure;
    }

    public List<StSegment> CreateSegmentLst(SuTransform tfm)
    {
      List<StSegment> list = new List<StSegment>();
      SuPathPoint nextMo = startPnt;
      // Each end point after the start ends a segment. For a closed figure the loop stops on
      // startPnt, and the check after the loop adds the closing segment. Zero-length segments are
      // skipped.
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

    public SuPathPoint FindClosestPointOnFigure(StPoint pnt)
    {
      double num = (pnt - startPnt.Value).Length;
      SuPathPoint result = startPnt;
      SuPathPoint nextMo = startPnt.NextMo;
      while (nextMo != null && nextMo != startPnt)
      {
        if (nextMo.IsEndPoint())
        {
          StVector stVector = pnt - nextMo.Value;
          double length = stVector.Length;
          if (length < num)
          {
            num = length;
            result = nextMo;
          }
        }
        nextMo = nextMo.NextMo;
      }

      return result;
    }

    public StRect GetBoundingBox(SuTransform tfm)
    {
      StRect result = new StRect(tfm.Transform(StartPnt.Value), new StSize(0.0, 0.0));
      foreach (StSegment current in CreateSegmentLst(tfm))
      {
        result.Union(current.BoundingBox);
      }
      return result;
    }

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
          StPoint? intersectionPoint3D = (stSegment as StLine).Intersect(line, bSegmentOnly, 0.0);
          if (intersectionPoint3D.HasValue)
          {
            if (!list.Any((StPoint pntInter) => (pntInter - intersectionPoint3D.Value).Length <= dMinDistanceIntersections))
            {
              if (bIgnoreTangentPoints)
              {
                // At a shared vertex the line only touches the outline when the neighbouring
                // segments leave on the same side, so that point is skipped. On an open figure the
                // outer ends have no neighbour and are always kept.
                if (intersectionPoint3D.Value.DistanceTo(stLine.PntFirst) <= 1E-10)
                {
                  if (IsClosed || i != 0)
                  {
                    StSegment stSegment2 = (i == 0) ? allSegments[allSegments.Count - 1] : allSegments[i - 1];
                    StVector pnt = stSegment2.PntFirst - intersectionPoint3D.Value;
                    StBezier stBezier = stSegment2 as StBezier;
                    if (stBezier != null)
                    {
                      // For a curve, its tangent at the vertex comes from its nearest control
                      // point, not its far end.
                      pnt = (stSegment2 as StBezier).ControlPoint3 - intersectionPoint3D.Value;
                    }
                    StVector pnt2 = stLine.PntLast - intersectionPoint3D.Value;
                    if (IsOnSameSide(directionVector, pnt, pnt2))
                    {
                      continue;
                    }
                  }
                }
                else if (intersectionPoint3D.Value.DistanceTo(stLine.PntLast) <= 1E-10 && (IsClosed || i != allSegments.Count - 1))
                {
                  StSegment stSegment3 = (i == allSegments.Count - 1) ? allSegments[0] : allSegments[i + 1];
                  StVector pnt3 = stSegment3.PntLast - intersectionPoint3D.Value;
                  StVector pnt4 = stLine.PntFirst - intersectionPoint3D.Value;
                  StBezier stBezier2 = stSegment3 as StBezier;
                  if (stBezier2 != null)
                  {
                    pnt3 = (stSegment3 as StBezier).ControlPoint2 - intersectionPoint3D.Value;
                  }
                  if (IsOnSameSide(directionVector, pnt4, pnt3))
                  {
                    continue;
                  }
                }
              }
              list.Add(intersectionPoint3D.Value);
            }
          }
        }
        else
        {
          StBezier stBezier3 = stSegment as StBezier;
          if (stBezier3 != null)
          {
            using (List<StPoint>.Enumerator enumerator = stBezier3.Intersect(line, bSegmentOnly, dCalculationErrorConstant).GetEnumerator())
            {
              while (enumerator.MoveNext())
              {
                StPoint intersectionPoint2D = enumerator.Current;
                if (list.Any((StPoint pntInter) => (pntInter - intersectionPoint2D).Length <= dMinDistanceIntersections))
                {
                  continue;
                }
                if (bIgnoreTangentPoints)
                {
                  if (intersectionPoint2D.DistanceTo(stBezier3.PntFirst) <= 1E-10)
                  {
                    if (IsClosed || i != 0)
                    {
                      StSegment stSegment4 = (i == 0) ? allSegments[allSegments.Count - 1] : allSegments[i - 1];
                      StVector pnt = stSegment4.PntFirst - intersectionPoint2D;
                      StBezier stBezier4 = stSegment4 as StBezier;
                      if (stBezier4 != null)
                      {
                        pnt = (stSegment4 as StBezier).ControlPoint3 - intersectionPoint2D;
                      }
                      StVector pnt2 = stBezier3.ControlPoint2 - intersectionPoint2D;
                      if (IsOnSameSide(directionVector, pnt, pnt2))
                      {
                        continue;
                      }
                    }
                  }
                  else if (intersectionPoint2D.DistanceTo(stBezier3.PntLast) <= 1E-10 && (IsClosed || i != allSegments.Count - 1))
                  {
                    StSegment stSegment5 = (i == allSegments.Count - 1) ? allSegments[0] : allSegments[i + 1];
                    StVector pnt3 = stSegment5.PntLast - intersectionPoint2D;
                    StVector pnt4 = stBezier3.ControlPoint3 - intersectionPoint2D;
                    StBezier stBezier5 = stSegment5 as StBezier;
                    if (stBezier5 != null)
                    {
                      pnt3 = (stSegment5 as StBezier).ControlPoint2 - intersectionPoint2D;
                    }
                    if (IsOnSameSide(directionVector, pnt4, pnt3))
                    {
                      continue;
                    }
                  }
                }
                list.Add(intersectionPoint2D);
              }
            }
          }
        }
      }
      return list;
    }

    public StVector? GetOrientationVector()
    {
      return GetOrientationVectorFromSpecificPoint(StartPnt, isReversed: false);
    }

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

    public int GetPntCnt()
    {
      // Counts every node, control points included; a lone start point gives 1.
      int num = 1;
      for (SuPathPoint suPathPoint = startPnt.NextMo; suPathPoint != null && suPathPoint != startPnt; suPathPoint = suPathPoint.NextMo)
      {
        num++;
      }
      return num;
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

    public bool HasPathData()
    {
      return startPnt.NextMo != null;
    }

    public bool IsClockWise(SuTransform tfm)
    {
      SuPathPoint suPathPoint = startPnt.NextMo;
      SuPathPoint suPathPoint2 = startPnt;
      if (!IsClosed)
      {
        throw new NotSupportedException();
      }
      double num = 0.0;
      do
      {
        StPoint stPoint2 = tfm.Transform(suPathPoint2.Value);
        StPoint stPoint = tfm.Transform(suPathPoint.Value);
        // Shoelace sum over the edges between consecutive nodes, controls included. A positive sum
        // means clockwise in a Y-up frame. Example: the square (0,0),(0,1),(1,1),(1,0) gives
        // 0+2+0-0 = 2, so clockwise.
        num += (stPoint.X - stPoint2.X) * (stPoint.Y + stPoint2.Y);
        suPathPoint2 = suPathPoint2.NextMo;
        suPathPoint = (suPathPoint2 != null) ? suPathPoint2.NextMo : null;
      }
      while (suPathPoint2 != startPnt);

      return num > 0.0;
    }

    public bool IsDoubleLineOrBezier(double dMargin, SuTransform tfm, SuPathFigure pathFigureCompare)
    {
      List<StSegment> list2 = CreateSegmentLst(tfm);
      if (list2.Count != 1)
      {
        return false;
      }
      List<StSegment> list = pathFigureCompare.CreateSegmentLst(tfm);
      if (list.Count == 1)
      {
        return list2[0].IsDouble(list[0], dMargin);
      }
      return false;
    }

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
      endPnt.Append(moFigure.StartPnt);
      endPnt = moFigure.EndPnt;
    }

    public void PopEndPointIfOpen()
    {
      if (!IsClosed)
      {
        SuPathPoint prevMo = endPnt.PrevMo;
        endPnt.Disconnect();
        endPnt = prevMo;
      }
    }

    public void PrependVectorSegment(StPoint pntTo)
    {
      StPoint value = startPnt.Value;
      if (pntTo == value)
      {
        return;
      }
      OpenFigure();
      SuPathPoint suPathPoint = new SuPathPoint(pntTo, SuPathPointType.End);
      suPathPoint.Append(startPnt);
      startPnt = suPathPoint;
    }

    public int ReduceNodes(double dMarge)
    {
      int pntCnt = GetPntCnt();
      if (pntCnt <= 2)
      {
        return 0;
      }
      bool isClosed = IsClosed;
      // Nodes are only marked during the scan and unlinked afterwards, so the neighbour search
      // still sees the original ring order.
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
      bool flag;
      do
      {
        flag = false;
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
          int t = k - 1;
          if (isClosed && t < 0)
          {
            t = pntCnt - 1;
          }
          // Looks back past marked end points for the nearest unmarked one. A control point stops
          // the search, so curves are never merged over. Open figures do not wrap.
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
            skipped.Add(candidate);
            t--;
            if (t < 0)
            {
              t = pntCnt - 1;
            }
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
          // Removing a node also skips the nodes already dropped near it, so they too must stay
          // within margin of the new chord; otherwise error builds up along a run.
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
          flag = true;
        }
      }
      while (flag);

      int num = 0;
      int num2 = 2;
      if (isClosed)
      {
        num2 = 3;
      }
      // Nothing is removed if fewer than 2 nodes would remain (3 when closed).
      if (removed.Count((bool item) => !item) < num2)
      {
        return num;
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
        // Every marked node is an inner end point with two neighbours, so a missing link shows the
        // ring was changed during the scan.
        if (nextMo == null || prevMo == null)
        {
          throw new NotSupportedException();
        }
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
        num++;
      }
      return num;
    }

    public void RemoveBadRoundingVectors(SuTransform tfm)
    {
      if (GetPntCnt() <= 2)
      {
        return;
      }
      SuPathPoint suPathPoint = StartPnt;
      do
      {
        // The successor is read first because RemovePoint unlinks the current node.
        SuPathPoint nextMo = suPathPoint.NextMo;
        if (suPathPoint.IsEndPoint() && suPathPoint.NextMo != null && suPathPoint.NextMo.IsEndPoint() && suPathPoint.PrevMo != null && suPathPoint.PrevMo.IsEndPoint())
        {
          StPoint value = tfm.Transform(suPathPoint.Value);
          StPoint value2 = value.Round();
          StPoint value4 = tfm.Transform(suPathPoint.PrevMo.Value);
          StPoint value5 = value4.Round();
          StPoint value6 = tfm.Transform(nextMo.Value);
          StPoint value3 = value6.Round();
          // The check is made on rounded transformed coordinates. A node is dropped when its
          // neighbours round to the same place as it, or when rounding bends the incoming edge
          // more than the edge leading straight to the next point would.
          if (value3 == value2)
          {
            RemovePoint(suPathPoint);
          }
          else
          {
            try
            {
              StVector vector = value - value4;
              StVector vector2 = value2 - value5;
              StVector vector3 = value3 - value5;
              if (vector.Length > 1E-06 && vector2.Length > 1E-06 && vector3.Length > 1E-06 && Math.Abs(StVector.AngleBetween(vector, vector2)) > Math.Abs(StVector.AngleBetween(vector, vector3)))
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

    public void RemoveNode(SuPathPoint moNode)
    {
      if (Contains(moNode))
      {
        RemovePoint(moNode);
      }
    }

    public void Reverse()
    {
      SuPathPoint point = startPnt;
      // Swapping links in each node flips the direction, so after a swap PrevMo is the old
      // successor.
      point.Swap();
      point = point.PrevMo;
      while (point != null && point != startPnt)
      {
        point.Swap();
        point = point.PrevMo;
      }
      SuPathPoint item = startPnt;
      if (endPnt == null || !endPnt.IsEndPoint())
      {
        throw new Exception(ResourceCrypto.ResourceDecryptor.LoadResourceString(30));
      }
      // Start and end trade places; for a closed ring both stay the same node.
      startPnt = endPnt;
      endPnt = item;
    }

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

    public void SetStartPnt(SuPathPoint value)
    {
      // A closed figure can start at any node reached through IsSibling. An open one can only be
      // turned round, and only when its end is asked for.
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
        StPoint value = boundingBox.Center();
        StRect boundingBox2 = item.BoundingBox;
        // Degenerate segments are skipped in both lists, so they never split a run.
        if (boundingBox2.Width < 1E-10 && boundingBox2.Height < 1E-10)
        {
          continue;
        }
        List<StSegment> list = item.BreakAtIntersections(q, 0.0);
        // Whole segments are sorted by the center of their bounding box, and each piece of a
        // broken segment is sorted the same way.
        if (list.Count <= 0 && q.Contains(value))
        {
          AppendSegment(ref insideFigure, item);
          if (!bInsideOnly)
          {
            FlushFigure(ref outsideFigure, lstFigureOutside);
          }
        }
        else if (list.Count > 0)
        {
          foreach (StSegment item2 in list)
          {
            boundingBox = item2.BoundingBox;
            StPoint value2 = boundingBox.Center();
            boundingBox = item2.BoundingBox;
            if (boundingBox.Width < 1E-10 && boundingBox.Height < 1E-10)
            {
              continue;
            }
            if (q.Contains(value2))
            {
              AppendSegment(ref insideFigure, item2);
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
                AppendSegment(ref outsideFigure, item2);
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
        // This overload tests rounded boxes and joins only exact matches after rounding (margin
        // 0).
        StRect rect2 = boundingBox.Round();
        if (rect2.Width < 1E-10 && rect2.Height < 1E-10)
        {
          continue;
        }
        if (rect.Contains(rect2))
        {
          AppendSegment(ref insideFigure, item);
          if (!bInsideOnly)
          {
            FlushFigure(ref outsideFigure, lstFigureOutside);
          }
        }
        else if (rect.IntersectsWith(rect2))
        {
          List<StSegment> list = item.BreakAtIntersections(rect, 0.0);
          foreach (StSegment item2 in list)
          {
            boundingBox = item2.BoundingBox;
            StRect rect3 = boundingBox.Round();
            if (rect3.Width < 1E-10 && rect3.Height < 1E-10)
            {
              continue;
            }
            if (rect.Contains(rect3))
            {
              AppendSegment(ref insideFigure, item2);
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
                AppendSegment(ref outsideFigure, item2);
              }
            }
          }
          // If the boxes overlapped but the segment did not break, it is treated as wholly
          // outside.
          if (list.Count <= 0)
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
