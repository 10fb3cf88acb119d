using System;
using System.Collections.Generic;
using System.Linq;

namespace ElriNia
{
	/// <summary>
	/// StFigure gathers several StSegments which are connected
	/// end to end.
	/// </summary>
	public partial class StFigure
	{
		#region Static methods

		#region BreakAtIntersections static method

		/// <summary>
		/// Breaks all the figures of a list at the points where
		/// they intersect with other figures of the same list.
		/// Returns all the resulting figures in a new list that
		/// do not intersect anymore with any of the other figures.
		/// <note type="caution">This is a costly operation.</note>
		/// </summary>
		/// <param name="lstFigures">List of figures to check intersections.</param>
		/// <param name="dCalculationErrorConstant">Constant of error used in calculations.</param>
		public static List<StFigure> BreakAtIntersections(List<StFigure> lstFigures, double dCalculationErrorConstant)
		{
			List<StFigure> returnValue = new List<StFigure>();
			returnValue.Capacity = lstFigures.Count;
			// One t-value list per segment, indexed [figure][segment], so the cutting pass pairs
			// each list with the segment at the same index.
			List<List<List<double>>> lstSuprapositionsTValues = new List<List<List<double>>>();
			lstSuprapositionsTValues.Capacity = lstFigures.Count;

			foreach (StFigure figure in lstFigures)
			{
				List<List<double>> lstSuprapositionTValues = new List<List<double>>();
				lstSuprapositionsTValues.Add(lstSuprapositionTValues);
				foreach (StSegment segment in figure.SegmentLst)
				{
					lstSuprapositionTValues.Add(new List<double>());
				}
			}

			// Insert values in lstSuprapositionsTValues.
			for (int i = 0; i < lstFigures.Count; i++)
			{
				StFigure figure1 = lstFigures[i];
				for (int j = 0; j < lstFigures.Count; j++)
				{
					StFigure figure2 = lstFigures[j];
					// Reference comparison: a figure is never tested against itself, so its
					// self-intersections cause no cuts.
					if ((object) figure1 != (object) figure2)
					{
						StRect? boundingBox1 = figure1.BoundingBox;
						StRect? boundingBox2 = figure2.BoundingBox;
						// Figures without segments have no box and are skipped, as are pairs whose
						// boxes do not meet within the tolerance.
						if (boundingBox1.HasValue && boundingBox2.HasValue && (boundingBox1.HasValue && boundingBox2.HasValue && boundingBox1.Value.IntersectsWith(boundingBox2.Value, dCalculationErrorConstant)))
						{
							for (int k = 0; k < figure1._LstSegments.Count; k++)
							{
								StSegment segment1 = figure1._LstSegments[k];
								for (int l = 0; l < figure2._LstSegments.Count; l++)
								{
									StSegment segment2 = figure2._LstSegments[l];
									List<double> lstIntersectionsTValues = segment1.GetIntersectionTvalues(segment2, dCalculationErrorConstant);
									List<double> lstSuprapositionTValues = lstSuprapositionsTValues[i][k];
									foreach (double intersectionTValue in lstIntersectionsTValues)
									{
										// Exact equality, so t values that differ only by rounding
										// are both kept.
										if (!lstSuprapositionTValues.Contains(intersectionTValue))
											lstSuprapositionTValues.Add(intersectionTValue);
									}
								}
							}
						}
					}
				}
			}

			for (int i = 0; i < lstSuprapositionsTValues.Count; i++)
			{
				StFigure figure = lstFigures[i];
				List<List<double>> lstIntersectionsTValues = lstSuprapositionsTValues[i];
				StFigure figToAdd = null;
				for (int j = 0; j < lstIntersectionsTValues.Count; j++)
				{
					StSegment segment = figure._LstSegments[j];
					List<double> lstTValues = lstIntersectionsTValues[j];
					// Uncut segments join the running figure, so a chain stays whole up to the
					// next cut.
					if (lstTValues == null || lstTValues.Count <= 0)
					{
						if (figToAdd == null)
						{
							figToAdd = new StFigure();
						}
						figToAdd.AddSegment(segment.Copy());
					}
					else
					{
						// A cut at 0 makes the first piece start a new figure; a cut at 1 ends the
						// figure after the last piece.
						bool bFirstValuePresent = lstTValues.Contains(0.0);
						bool bLastValuePresent = lstTValues.Contains(1.0);
						List<StSegment> lstBrokenSegments = segment.BreakAtTvalues(lstTValues, true);
						for (int k = 0; k < lstBrokenSegments.Count; k++)
						{
							StSegment segmentToAdd = lstBrokenSegments[k];
							// Every piece after the first begins a new figure; the first piece
							// continues the current chain unless it is cut at 0.
							if (k != 0 || bFirstValuePresent)
							{
								if (figToAdd != null)
								{
									if (figToAdd._LstSegments.Count > 0)
									{
										returnValue.Add(figToAdd);
									}
								}
								figToAdd = new StFigure();
							}
							else
							{
								if (figToAdd == null)
								{
									figToAdd = new StFigure();
								}
							}
							figToAdd.AddSegment(segmentToAdd.Copy());
							if (k == lstBrokenSegments.Count - 1 && bLastValuePresent)
							{
								if (figToAdd != null)
								{
									if (figToAdd._LstSegments.Count > 0)
									{
										returnValue.Add(figToAdd);
									}
								}
								figToAdd = null;
							}
						}
					}
				}
				// Pieces never join across input figures, and the first and last pieces of a
				// closed figure stay in separate figures.
				if (figToAdd != null)
				{
					if (figToAdd._LstSegments.Count > 0)
					{
						returnValue.Add(figToAdd);
					}
				}
			}
			return returnValue;
		}
		
		#endregion

		#endregion

		private List<StSegment> _LstSegments;

		#region Public properties

		/// <summary>
		/// Gets a rectangle that contains the whole figure.
		/// </summary>
		public StRect? BoundingBox
		{
			get
			{
				// Stays null when the figure has no segments.
				StRect? rect = null;
				foreach (StSegment segmentFig in _LstSegments)
				{
					if (rect == null)
					{
						rect = segmentFig.BoundingBox;
					}
					else
					{
						// StRect is a value type, so Union is applied to a copy that is then
						// stored back; calling it on rect.Value would change a temporary.
						StRect rectTemp = (StRect) rect;
						rectTemp.Union(segmentFig.BoundingBox);
						rect = rectTemp;
					}
				}
				return rect;
			}
		}
		
		/// <summary>
		/// Gets a value indicating if the figure is closed.
		/// <note type="caution">There is a maximum tolerance of 10^-10.</note>
		/// </summary>
		public bool IsClosed
		{
			get
			{
				// An empty figure is never closed; endpoints within 1e-10 count as closed, so
				// (0,0) and (0,5e-11) do.
				do
				{
					if (_LstSegments.Count == 0)
					{
						return false;
					}
					StPoint pnt1 = _LstSegments[0].PntFirst;
					StPoint pnt2 = _LstSegments[_LstSegments.Count - 1].PntLast;
					if (pnt1 == pnt2)
					{
						return true;
					}
					StVector vecTemp = pnt2 - pnt1;
					if (vecTemp.Length <= 1e-10)
					{
						return true;
					}
				}
				while (false);
				return false;
			}
		}
		
		/// <summary>
		/// Gets an enumerator to the list of segments of the figure
		/// </summary>
		public IEnumerable<StSegment> SegmentLst
		{
			// Exposes the internal list itself, not a copy.
			get { return _LstSegments; }
		}
		
		#endregion
		
		#region Public standard methods

		#region AddSegment method

		/// <summary>
		/// Adds a segment to the list of segments.
		/// </summary>
		/// <param name="segm">Segment to add.</param>
		public void AddSegment(StSegment segm)
		{
			// There is no check that the segment starts where the last one ends.
			_LstSegments.Add(segm);
		}
		
		#endregion

		#region GetIntersections method

		/// <summary>
		/// Gets the intersections that the figure has with a line.
		/// <note type="caution">The resulting points do not have
		/// any order.</note>
		/// <note type="caution">This is a costly operation.</note>
		/// </summary>
		/// <param name="line">Line to intersect.</param>
		/// <param name="dMinDistanceIntersections">If two points have a distance
		/// lower than this, the second is not added.</param>
		/// <param name="dCalculationErrorConstant">Constant of error used
		/// in calculations.</param>
		public List<StPoint> GetIntersections(StLine line, double dMinDistanceIntersections, double dCalculationErrorConstant)
		{
			List<StPoint> lstIntersections = new List<StPoint>();
			foreach (StSegment segm in _LstSegments)
			{
				if (segm is StLine)
				{
					// Lines are intersected with zero tolerance and Bézier curves with
					// dCalculationErrorConstant; segments of other types add nothing.
					StPoint? pntTemp = (segm as StLine).Intersect(line, true, 0.0);
					// A point within dMinDistanceIntersections of a kept point is dropped, so the
					// first one found wins: with a minimum of 0.01, a point 0.005 away is skipped.
					if (pntTemp != null && !(from pnt in lstIntersections where (pnt - (StPoint) pntTemp).Length <= dMinDistanceIntersections select pnt).Any())
						lstIntersections.Add((StPoint) pntTemp);
				}
				else if (segm is StBezier)
				{
					List<StPoint> lstTemp = (segm as StBezier).Intersect(line, true, dCalculationErrorConstant);
					foreach (StPoint pnt in lstTemp)
					{
						bool shouldAdd = true;
						foreach (var p in lstIntersections)
						{
							if ((pnt - p).Length <= dMinDistanceIntersections)
							{
								shouldAdd = false;
								break;
							}
						}

						if (shouldAdd)
							lstIntersections.Add(pnt);
					}
				}
			}
			return lstIntersections;
		}
		
		#endregion

		#endregion

		#region Constructors

		public StFigure() : this(new List<StSegment>())
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="lstSegments">List of segments.</param>
		public StFigure(List<StSegment> lstSegments)
		{
			// Keeps the caller's list by reference, so later changes to that list show in the
			// figure.
			_LstSegments = lstSegments;
		}

		#endregion
	}
}
