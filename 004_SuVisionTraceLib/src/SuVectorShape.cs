/*
 * Wraps a native vector shape handle and reads its points through two native calls, each passing
 * the stored handle. The class never frees that handle and has no Dispose of its own.
 */
using System;
using System.Runtime.InteropServices;
namespace SuVisionTraceLib;

public class SuVectorShape
{
	[DllImport("SuVisionTrace.dll", CallingConvention = CallingConvention.StdCall)]
	private static extern int SUVT_GetPointCount(IntPtr veptr);

	[DllImport("SuVisionTrace.dll", CallingConvention = CallingConvention.StdCall)]
	private static extern SuIntPoint SUVT_GetPoint(IntPtr veptr, int index);

	private IntPtr m_vector_shape;

	public SuVectorShape(IntPtr vectorShape)
	{
		m_vector_shape = vectorShape;
	}

	private IntPtr GetVectorShapeHandle()
	{
		return m_vector_shape;
	}

	public int GetPointCount()
	{
		return SUVT_GetPointCount(GetVectorShapeHandle());
	}

	/// <summary>
	/// No range check is made here; the index goes straight to the native call.
	/// </summary>
	public SuIntPoint GetPoint(int index)
	{
		return SUVT_GetPoint(GetVectorShapeHandle(), index);
	}
}
