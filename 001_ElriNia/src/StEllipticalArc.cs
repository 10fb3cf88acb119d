namespace ElriNia
{
	/// <summary>
	/// Parametric representation of an Elliptical Arc. 
	/// </summary>
	public class StEllipticalArc
	{
		#region Private fields

		StPoint _EndPoint;
		bool _LargeArcFlag;
		double _Rx;
		double _Ry;
		StPoint _StartPoint;
		bool _SweepFlag;
		/// <summary>
		/// Rotation is held in degrees, and every field can be reassigned through its property
		/// after construction.
		/// </summary>
		double _XaxisRotationDegrees;

		#endregion

		/// <summary>
		/// Stores the values as given, with no check on radii or rotation; isLargeArc becomes the
		/// large arc flag and clockwise becomes the sweep flag.
		/// </summary>
		public StEllipticalArc(StPoint startPoint, StPoint endPoint, double rx, double ry, double xAxisRotationDegrees, bool isLargeArc, bool clockwise)
		{
			_StartPoint = startPoint;
			_EndPoint = endPoint;
			_Rx = rx;
			_Ry = ry;
			_XaxisRotationDegrees = xAxisRotationDegrees;
			_LargeArcFlag = isLargeArc;
			_SweepFlag = clockwise;
		}

		#region Public properties

		/// <summary>
		/// Curve end point.
		/// </summary>
		public StPoint EndPoint
		{
			get { return _EndPoint; }
			set { _EndPoint = value; }
		}

		/// <summary>
		/// Large arc flag.
		/// </summary>
		public bool LargeArcFlag
		{
			get { return _LargeArcFlag; }
			set { _LargeArcFlag = value; }
		}

		/// <summary>
		/// Radio x.
		/// </summary>
		public double Rx
		{
			get { return _Rx; }
			set { _Rx = value; }
		}

		/// <summary>
		/// Radio y.
		/// </summary>
		public double Ry
		{
			get { return _Ry; }
			set { _Ry = value; }
		}

		/// <summary>
		/// Curve start point.
		/// </summary>
		public StPoint StartPoint
		{
			get { return _StartPoint; }
			set { _StartPoint = value; }
		}
		
		/// <summary>
		/// Sweep flag.
		/// </summary>
		public bool SweepFlag
		{
			get { return _SweepFlag; }
			set { _SweepFlag = value; }
		}

		/// <summary>
		/// X-axis rotation degrees.
		/// </summary>
		public double XaxisRotationDegrees
		{
			get { return _XaxisRotationDegrees; }
			set { _XaxisRotationDegrees = value; }
		}

		#endregion
	}
}
