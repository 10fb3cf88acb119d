/*
 * Builds an equilateral triangle from the midpoint of its base, its side length and the direction
 * its apex points. The constructor computes every field once, and the properties only read them
 * back. The base lies perpendicular to the apex direction and is centred on the given point. The
 * apex sits one triangle height away from that point. Create simply calls the same constructor.
 */
using System;

namespace ElriNia
{
	/// <summary>
	/// Equilateral triangle. 
	/// </summary>
	[Serializable()]
	public struct StEquilateralTriangle
	{
		#region Private fields

		/// <summary>
		/// The base ends lie half a side on either side of the base center, and basePoint1 is on
		/// the positive side of the base axis.
		/// </summary>
		internal StPoint basePoint1;
		internal StPoint basePoint2;
		/// <summary>
		/// This is the distance from the base center to the apex, sqrt(3)/2 times the side length;
		/// for example, side 2 gives about 1.732.
		/// </summary>
		internal double height;
		internal double lengthSize;
		internal StPoint _TopPoint;

		#endregion
		
		#region Public properties

		/// <summary>
		/// Base point 1.
		/// </summary>
		public StPoint BasePoint1
		{
			get { return basePoint1; }
		}

		/// <summary>
		/// Base point 2.
		/// </summary>
		public StPoint BasePoint2
		{
			get { return basePoint2; }
		}

		/// <summary>
		/// Height.
		/// </summary>
		public double Height
		{
			get { return height; }
		}

		/// <summary>
		/// Length size.
		/// </summary>
		public double LengthSize
		{
			get { return lengthSize; }
		}

		/// <summary>
		/// Top point.
		/// </summary>
		public StPoint TopPoint
		{
			get { return _TopPoint; }
		}

		#endregion

		#region Public standard methods

		#region Create method

		/// <summary>
		/// Create an equilateral triangle.
		/// </summary>
		/// <param name="baseCenter">Base center point.</param>
		/// <param name="sideLength">side length.</param>
		/// <param name="topOrientation">Top orientation.</param>
		public static StEquilateralTriangle Create(StPoint baseCenter, double sideLength, SuRelativePosition topOrientation)
		{
			return new StEquilateralTriangle(baseCenter, sideLength, topOrientation);
		}
		
		#endregion

		#endregion

		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="baseCenter">Base center point.</param>
		/// <param name="sideLength">side length.</param>
		/// <param name="topOrientation">Top orientation.</param>
		public StEquilateralTriangle(StPoint baseCenter, double sideLength, SuRelativePosition topOrientation)
		{
			StVector halfBase;
			StVector toTop;
			height = System.Math.Sqrt(3.0) / 2.0 * sideLength;
			lengthSize = sideLength;
			switch (topOrientation)
			{
				// Top places the apex at the smaller y: with baseCenter (0,0) and side 2, the base
				// ends are (1,0) and (-1,0) and the apex is (0,-1.732).
				case SuRelativePosition.Top:
				{
					halfBase = new StVector(sideLength / 2.0, 0.0);
					toTop = new StVector(0.0, height);
					basePoint1 = baseCenter + halfBase;
					basePoint2 = baseCenter - halfBase;
					_TopPoint = baseCenter - toTop;
					break;
				}
				case SuRelativePosition.Bottom:
				{
					halfBase = new StVector(sideLength / 2.0, 0.0);
					toTop = new StVector(0.0, height);
					basePoint1 = baseCenter + halfBase;
					basePoint2 = baseCenter - halfBase;
					_TopPoint = baseCenter + toTop;
					break;
				}
				// Right and any value without its own case get a vertical base with the apex at
				// the larger x, while Left keeps its own case even though it follows default.
				case SuRelativePosition.Right:
				default:
				{
					halfBase = new StVector(0.0, sideLength / 2.0);
					toTop = new StVector(height, 0.0);
					basePoint1 = baseCenter + halfBase;
					basePoint2 = baseCenter - halfBase;
					_TopPoint = baseCenter + toTop;
					break;
				}
				case SuRelativePosition.Left:
				{
					halfBase = new StVector(0.0, sideLength / 2.0);
					toTop = new StVector(height, 0.0);
					basePoint1 = baseCenter + halfBase;
					basePoint2 = baseCenter - halfBase;
					_TopPoint = baseCenter - toTop;
					break;
				}
			}
		}

		#endregion
	}
}
