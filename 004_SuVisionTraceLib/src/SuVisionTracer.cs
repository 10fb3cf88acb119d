/*
 * Drives a native image tracer. The constructor creates the tracer, SetImage, SetMargins and
 * SetMarginCols pass settings to it, and Trace starts a trace from a seed point and returns the
 * resulting shapes as a disposable collection. Every call forwards the stored handle, so a call
 * made after Dispose passes a zero handle to native code. The caller owns the tracer and any
 * collection that Trace returns, and their native objects are released only through Dispose.
 */
using System;
using System.Runtime.InteropServices;
namespace SuVisionTraceLib;

public class SuVisionTracer : IDisposable
{
	[DllImport("SuVisionTrace.dll", CallingConvention = CallingConvention.StdCall)]
	private static extern void SUVT_Cancel(IntPtr tracer);

	[DllImport("SuVisionTrace.dll", CallingConvention = CallingConvention.StdCall)]
	private static extern IntPtr SUVT_CreateTracer();

	[DllImport("SuVisionTrace.dll", CallingConvention = CallingConvention.StdCall)]
	private static extern void SUVT_DestroyTracer(IntPtr tracer);

	/// <summary>
	/// The managed byte array goes to native code together with the width and height, and no check
	/// of its size is made here.
	/// </summary>
	[DllImport("SuVisionTrace.dll", CallingConvention = CallingConvention.StdCall)]
	private static extern void SUVT_SetImage(IntPtr tracer, byte[] pbImageBuffer, int iImageWidth, int iImageHeight);

	/// <summary>
	/// U1 marshaling sends each bool as a single byte instead of the default four-byte Win32 BOOL.
	/// </summary>
	[DllImport("SuVisionTrace.dll", CallingConvention = CallingConvention.StdCall)]
	private static extern void SUVT_SetMarginCols(IntPtr tracer, [MarshalAs(UnmanagedType.U1)] bool isLeftMarginColWhite, [MarshalAs(UnmanagedType.U1)] bool isRightMarginColWhite, [MarshalAs(UnmanagedType.U1)] bool isTopMarginColWhite, [MarshalAs(UnmanagedType.U1)] bool isBottomMarginColWhite);

	[DllImport("SuVisionTrace.dll", CallingConvention = CallingConvention.StdCall)]
	private static extern void SUVT_SetMargins(IntPtr tracer, int left, int right, int top, int bottom);

	/// <summary>
	/// iError is passed by reference, so the native call can write an error code back to the
	/// caller.
	/// </summary>
	[DllImport("SuVisionTrace.dll", CallingConvention = CallingConvention.StdCall)]
	private static extern IntPtr SUVT_Trace(IntPtr tracer, int seedX, int seedY, int threshold, [MarshalAs(UnmanagedType.U1)] bool fudgePixels, int depixelizationLengthPix, ref int iError);

	private IntPtr m_tracer;

	public SuVisionTracer()
	{
		SetTracerHandle(SUVT_CreateTracer());
	}

	private IntPtr GetTracerHandle()
	{
		return m_tracer;
	}

	private void SetTracerHandle(IntPtr value)
	{
		m_tracer = value;
	}

	public void Cancel()
	{
		SUVT_Cancel(GetTracerHandle());
	}

	/// <summary>
	/// Setting the handle to zero means repeated Dispose calls skip the native destroy.
	/// </summary>
	public void Dispose()
	{
		if (GetTracerHandle() != IntPtr.Zero)
		{
			SUVT_DestroyTracer(GetTracerHandle());
		}
		SetTracerHandle(IntPtr.Zero);
	}

	public void SetImage(byte[] pbImageBuffer, int iImageWidth, int iImageHeight)
	{
		SUVT_SetImage(GetTracerHandle(), pbImageBuffer, iImageWidth, iImageHeight);
	}

	public void SetMarginCols(bool isLeftMarginColWhite, bool isRightMarginColWhite, bool isTopMarginColWhite, bool isBottomMarginColWhite)
	{
		SUVT_SetMarginCols(GetTracerHandle(), isLeftMarginColWhite, isRightMarginColWhite, isTopMarginColWhite, isBottomMarginColWhite);
	}

	public void SetMargins(int left, int right, int top, int bottom)
	{
		SUVT_SetMargins(GetTracerHandle(), left, right, top, bottom);
	}

	public SuVectorShapeCollection Trace(int seedX, int seedY, int threshold, bool fudgePixels, int depixelizationLengthPix, ref int iError)
	{
		IntPtr collection = SUVT_Trace(GetTracerHandle(), seedX, seedY, threshold, fudgePixels, depixelizationLengthPix, ref iError);
		// When the native trace returns a zero handle, the method returns null instead of a
		// collection, so callers must check for null and can then read iError.
		if (collection == IntPtr.Zero)
		{
			return null;
		}
		return new SuVectorShapeCollection(collection);
	}
}
