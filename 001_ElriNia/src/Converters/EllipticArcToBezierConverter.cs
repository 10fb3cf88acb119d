using System;
using System.Collections.Generic;

namespace ElriNia.Converters
{
	/// <summary>
	/// Converts an endpoint-form elliptical arc (large-arc and sweep flags as in SVG) into consecutive
	/// cubic Beziers running from its start point to its end point.
	/// </summary>
	public static class EllipticArcToBezierConverter
	{
		public static List<StBezier> Convert(StEllipticalArc arc)
		{
			List<StBezier> beziers = new List<StBezier>();
			StPoint p1 = arc.StartPoint, p2 = arc.EndPoint;
			if (p1 == p2)
			{
				return beziers;
			}
			double rx = Math.Abs(arc.Rx), ry = Math.Abs(arc.Ry);
			if (rx == 0.0 || ry == 0.0)
			{
				// Zero radii make the arc a straight line.
				beziers.Add(new StBezier(p1, p1, p2, p2));
				return beziers;
			}

			// Center parameterisation (SVG implementation notes, F.6.5 and F.6.6).
			double phi = SuConvertUnits.DegreesToRadians(arc.XaxisRotationDegrees);
			double cos = Math.Cos(phi), sin = Math.Sin(phi);
			double dx = (p1.X - p2.X) / 2, dy = (p1.Y - p2.Y) / 2;
			double x1 = cos * dx + sin * dy, y1 = -sin * dx + cos * dy;
			double lambda = x1 * x1 / (rx * rx) + y1 * y1 / (ry * ry);
			if (lambda > 1)
			{
				rx *= Math.Sqrt(lambda);
				ry *= Math.Sqrt(lambda);
			}
			double num = rx * rx * ry * ry - rx * rx * y1 * y1 - ry * ry * x1 * x1;
			double coef = Math.Sqrt(Math.Max(0.0, num / (rx * rx * y1 * y1 + ry * ry * x1 * x1)));
			if (arc.LargeArcFlag == arc.SweepFlag)
			{
				coef = -coef;
			}
			double cx1 = coef * rx * y1 / ry, cy1 = -coef * ry * x1 / rx;
			StPoint center = new StPoint(cos * cx1 - sin * cy1 + (p1.X + p2.X) / 2, sin * cx1 + cos * cy1 + (p1.Y + p2.Y) / 2);
			StVector u = new StVector((x1 - cx1) / rx, (y1 - cy1) / ry);
			StVector v = new StVector((-x1 - cx1) / rx, (-y1 - cy1) / ry);
			double sweep = StVector.AngleBetween(u, v);
			if (!arc.SweepFlag && sweep > 0)
			{
				sweep -= 360;
			}
			else if (arc.SweepFlag && sweep < 0)
			{
				sweep += 360;
			}

			// The same arc on the unit circle, mapped onto the ellipse.
			SuTransform tfm = new SuTransform();
			tfm.Scale(rx, ry);
			tfm.Rotate(arc.XaxisRotationDegrees);
			tfm.Translate(center.X, center.Y);
			StVector unitStart = u / u.Length;
			foreach (StBezier bezier in new Arc(new StPoint(unitStart.X, unitStart.Y), new StPoint(0, 0), sweep).ToBezier())
			{
				tfm.Transform(bezier);
				beziers.Add(bezier);
			}
			beziers[0].PntFirst = p1;
			beziers[beziers.Count - 1].EndPoint = p2;
			return beziers;
		}
	}
}
