/*
 * Converts a B-spline of degree 2 or 3, given as control points and a knot vector, into a list of
 * cubic Bezier segments. ToBezier pairs each control point with consecutive trimmed knots
 * (ConvertLines) and builds a second set of knot tuples in which every distinct knot repeats
 * degree times (MakeLines). It copies locations onto matching tuples, lets the rest interpolate
 * from located ones until a pass makes no progress, and drops tuples that IntersectsRange flags
 * for the end-knot bounds. What remains is grouped into segments, with quadratic groups raised to
 * cubic form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Geometry.Solving;

namespace ElriNia
{
    public class StSpline
    {
        /// <summary>
        /// Only 2 and 3 are handled; other degrees make ToBezier return null.
        /// </summary>
        readonly int iDegree;
        readonly List<StPoint> lstControlPoint;
        readonly List<double> lstKnot;

        /// <summary>
        /// Retries TryInterpolate on every unready tuple in lstLine1 against lstLine2, one pass at
        /// a time, until all are ready or a pass readies none.
        /// </summary>
        static void InterChangeLine(List<BracketSolver> lstLine1, List<BracketSolver> lstLine2)
        {
            bool bFinish = false;
            foreach (var line in lstLine1)
            {
                if (line.IsReady == false)
                {
                    bFinish = true;
                    break;
                }
            }

            while (bFinish)
            {
                int nCount1 = lstLine1.Count(x => x.IsReady == false);
                foreach (var line in lstLine1)
                {
                    if (line.IsReady == false)
                    {
                        if (line.TryInterpolate(lstLine2))
                        {
                            // A newly interpolated tuple joins the source list, so tuples later in
                            // the same pass, or in the next pass, can draw on it.
                            lstLine2.Add(line);
                        }
                    }
                }
                int nCount2 = lstLine1.Count(x => x.IsReady == false);
                bFinish = false;
                foreach (var line in lstLine1)
                {
                    if (line.IsReady == false)
                    {
                        bFinish = true;
                    }
                }
                // Without this check, tuples that can never be interpolated would keep the loop
                // running forever.
                if (nCount1 == nCount2)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Matches are gathered first and removed afterwards, because removing from a list while a
        /// foreach runs over it throws InvalidOperationException.
        /// </summary>
        static void RemoveInterChangeLine(List<BracketSolver> lstLine1,  double dMaxX, double dMinX)
        {
            List<BracketSolver> lstRemove = new List<BracketSolver>();
            foreach (var line1 in lstLine1)
            {
                if (lstRemove.Contains(line1))
                    continue;

                if (line1.IntersectsRange(dMaxX, dMinX))
                {
                    lstRemove.Add(line1);
                }

            }

            foreach (var line2 in lstRemove)
            {
                lstLine1.Remove(line2);
            }
        }

        /// <summary>
        /// Each target tuple that SharesCoordinates with a source tuple, compared over the target's
        /// dimension, is resolved to that source's Location; this is O(n·m).
        /// </summary>
        static void InterChangeControlPoint(List<BracketSolver> lstLine1, List<BracketSolver> lstLine2)
        {
            foreach (var line1 in lstLine1)
            {
                foreach (var line2 in lstLine2)
                {
                    if (line1.SharesCoordinates(line2, line1.GetDimension()))
                    {
                        line1.Resolve(line2.Location);
                    }
                }
            }

        }

        /// <summary>
        /// Consecutive groups of nDegree+1 tuples share their end tuple. For example, 7 cubic
        /// tuples give groups at i=0 (0..3) and i=3 (3..6), and the loop stops at i=6 because 6
        /// &lt; 4 fails.
        /// </summary>
        static List<StBezier> MakeBezier(int nDegree, List<BracketSolver> lstLine1)
        {
            List<StBezier> lstBezier = new List<StBezier>();

            for (int i = 0; i < lstLine1.Count - nDegree; i += nDegree)
            {
                switch (nDegree)
                {
                    case 2:
                        // 지수의 Curve를 베지어 Curve로 변환한다.
                        // https://itwiki.kr/w/bezier_curve
                        // https://scipy-cookbook.readthedocs.io/items/Bezier.html

                        StPoint ptBezierBegin = lstLine1[i].Location;
                        StPoint ptControlPoint = lstLine1[i + 1].Location;
                        StPoint ptBezierEnd1 = lstLine1[i + 2].Location;

                        StPoint ptBezierBegin2 = ptBezierBegin;
                        // Degree elevation keeps the quadratic curve: the cubic inner points lie
                        // two thirds of the way from each end toward the single quadratic control
                        // point.
                        StPoint ptControlPoint2 = ptBezierBegin + (2.0 / 3.0) * (ptControlPoint - ptBezierBegin);
                        StPoint ptControlPoint3 = ptBezierEnd1 + (2.0 / 3.0) * (ptControlPoint - ptBezierEnd1); ;
                        StPoint ptBezierEnd2 = ptBezierEnd1;

                        lstBezier.Add(new StBezier(ptBezierBegin2, ptControlPoint2, ptControlPoint3, ptBezierEnd2));
                        break;
                    case 3:
                        lstBezier.Add(new StBezier(lstLine1[i].Location, lstLine1[i + 1].Location, lstLine1[i + 2].Location, lstLine1[i + 3].Location));
                        break;
                    default:
                        return null;
                }
            }
            return lstBezier;
        }

        /// <summary>
        /// Builds knot tuples from the distinct knots, each repeated iDegree times. With knots
        /// {0,1,2} and degree 3, the list is 0,0,0,1,1,1,2,2,2 and the tuples are
        /// (0,0,0),(0,0,1),(0,1,1),(1,1,1),(1,1,2),(1,2,2),(2,2,2).
        /// </summary>
        List<BracketSolver> MakeLines()
        {
            List<double> lstNew = new List<double>();

            // De Bor 알고리즘
            foreach (var n in lstKnot.Distinct().ToList())
            {
                for (int i = 1; i <= iDegree; i++)
                {
                    lstNew.Add(n);
                }
            }
            List<BracketSolver> lstLine = new List<BracketSolver>();
            switch (iDegree)
            {
                case 2:
                    // Count-(iDegree-1) windows fit. With degree 2 and knots {0,1,2}, the 6
                    // entries give 5 pairs, from (0,0) to (2,2).
                    for (var i = 0; i < lstNew.Count - (iDegree - 1); i++)
                    {
                        lstLine.Add(new BracketSolver(lstNew[i], lstNew[i + 1]));
                    }
                    return lstLine;
                case 3:
                    for (var i = 0; i < lstNew.Count - (iDegree - 1); i++)
                    {
                        lstLine.Add(new BracketSolver(lstNew[i], lstNew[i + 1], lstNew[i + 2]));
                    }
                    return lstLine;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Pairs control point i with knots i through i+iDegree-1 after the end multiplicities are
        /// trimmed to iDegree.
        /// </summary>
        List<BracketSolver> ConvertLines()
        {
            // De Bor 알고리즘
            List<double> lstNewKnot = new List<double>();

            foreach (var n in lstKnot.ToList())
            {
                // Exact equality is used. For example, with degree 3, the knots 0,0,0,0,1,2,2,2,2
                // become 0,0,0,1,2,2,2, which fits 5 control points.
                if (lstKnot.First() == n || lstKnot.Last() == n)
                {
                    if (lstNewKnot.Count(x => x == n) >= iDegree)
                    {
                        continue;
                    }
                }
                lstNewKnot.Add(n);
            }

            switch (iDegree)
            {
                case 2:
                    // The trimmed knot list needs at least controlPoints+iDegree-1 entries;
                    // otherwise indexing throws ArgumentOutOfRangeException.
                    return lstControlPoint.Select((n, i) => new BracketSolver(n, lstNewKnot[i], lstNewKnot[i + 1])).ToList();
                case 3:
                    return lstControlPoint.Select((n, i) => new BracketSolver(n, lstNewKnot[i], lstNewKnot[i + 1], lstNewKnot[i + 2])).ToList();
                default:
                    return null;
            }
        }

        /// <summary>
        /// The lists are stored by reference, so later changes by the caller affect ToBezier.
        /// </summary>
        public StSpline(List<StPoint> lstControlPoint, List<double> lstKnot, int iDegree)
        {
            // https://trac.osgeo.org/geos/browser/doc/CubicSplineDemo?order=size

            this.lstControlPoint = lstControlPoint;
            this.lstKnot = lstKnot;
            this.iDegree = iDegree;
        }

        public List<StBezier> ToBezier()
        {
            // Curve를 Bezier로 변환한다. 
            // De Bor 알고리즘

            if (iDegree < 2)
                return null;
            if (iDegree > 3)
                return null;

            List<BracketSolver> lstLine = ConvertLines();
            if (lstLine == null)
                return null;

            // dMax1 is the largest knot of the first control tuple, and dMin2 is the smallest knot
            // of the last one. In the trimmed cubic example they are 0 and 2.
            List<double> lstDouble1 = new List<double>
            {
                lstLine.First().FirstCoordinate, lstLine.First().SecondCoordinate
            };
            if (iDegree == 3)
            {
                lstDouble1.Add(lstLine.First().ThirdCoordinate);
            }
            double dMax1 = lstDouble1.Max();

            List<double> lstDouble2 = new List<double>
            {
                lstLine.Last().FirstCoordinate, lstLine.Last().SecondCoordinate
            };
            if (iDegree == 3)
            {
                lstDouble2.Add(lstLine.Last().ThirdCoordinate);
            }
            double dMin2 = lstDouble2.Min();

            List<BracketSolver> lstLine2 = MakeLines();
            if (lstLine2 == null)
                return null;

            // Locations are seeded onto exactly matching tuples first, so that InterChangeLine has
            // known points to interpolate from.
            InterChangeControlPoint(lstLine2, lstLine);

            InterChangeLine(lstLine2, lstLine);

            RemoveInterChangeLine(lstLine2, dMax1, dMin2);

            // Returns null only if the degree is neither 2 nor 3, which the earlier checks already
            // rule out.
            return MakeBezier(iDegree, lstLine2);
        }
    }
}
