/*
 * Wraps a native video grabber from SuImgProc2.dll behind the unmanaged handle kept in _pImpl. The
 * constructor builds the grabber over a capture matrix's native handle. Callers then register a
 * frame callback and settings, and call Start and Stop around capture. Dispose or the finalizer
 * destroys the native object. Once the handle is zero, size and camera-type queries return
 * fallback values, while the other calls still pass the handle to native code.
 */
using System;
using System.Runtime.InteropServices;
namespace LanmeTra
{
	public class SuVideologyDirectShowGrabber : SuImgProcDllObject
	{
		[DllImport("SuImgProc2.dll")]
		private static extern IntPtr SUIMGPROC_CreateVidGrab(IntPtr pMatCapture);

		[DllImport("SuImgProc2.dll")]
		private static extern void SUIMGPROC_DestroyVidGrab(IntPtr pImpl);

		[DllImport("SuImgProc2.dll")]
		private static extern SUIMGPROC_HEADCAMTYPE SUIMGPROC_GetCamType(IntPtr pImpl);

		[DllImport("SuImgProc2.dll")]
		private static extern int SUIMGPROC_GetCaptureHeight(IntPtr pImpl);

		[DllImport("SuImgProc2.dll")]
		private static extern int SUIMGPROC_GetCaptureWidth(IntPtr pImpl);

		[DllImport("SuImgProc2.dll")]
		private static extern double SUIMGPROC_GetCurrentTime(IntPtr pImpl);

		[DllImport("SuImgProc2.dll")]
		private static extern int SUIMGPROC_GetVideoHeight(IntPtr pImpl);

		[DllImport("SuImgProc2.dll")]
		private static extern int SUIMGPROC_GetVideoWidth(IntPtr pImpl);

		/// <summary>
		/// I1 marshals the result as a one-byte bool. Without it, the default marshalling would
		/// read a four-byte Win32 BOOL.
		/// </summary>
		[DllImport("SuImgProc2.dll")]
		[return : MarshalAs(UnmanagedType.I1)]
		private static extern bool SUIMGPROC_IsDeviceConnected(IntPtr pImpl);

		/// <summary>
		/// The struct is passed by address, so native code reads the caller's field layout
		/// directly.
		/// </summary>
		[DllImport("SuImgProc2.dll")]
		private static extern void SUIMGPROC_SetColorFilterSettings(IntPtr pImpl, ref SUIMGPROC_COLORFILTERSETTINGS pstSettings);

		[DllImport("SuImgProc2.dll")]
		private static extern void SUIMGPROC_SetDeinterlacingEnabled(IntPtr pImpl, bool bDeinterlacingEnabled);

		/// <summary>
		/// The delegate is marshalled as a raw native function pointer.
		/// </summary>
		[DllImport("SuImgProc2.dll")]
		private static extern void SUIMGPROC_SetOnFrameCaptureCB(IntPtr pImpl, [MarshalAs(UnmanagedType.FunctionPtr)] FrameCapturedEventHandler frameCapturedHandler);

		[DllImport("SuImgProc2.dll")]
		[return : MarshalAs(UnmanagedType.I1)]
		private static extern bool SUIMGPROC_Start(IntPtr pImpl);

		[DllImport("SuImgProc2.dll")]
		private static extern void SUIMGPROC_Stop(IntPtr pImpl);

		[DllImport("SuImgProc2.dll")]
		[return : MarshalAs(UnmanagedType.I1)]
		private static extern bool SUIMGPROC_HasRollingShutter(IntPtr pImpl);

		// Native code keeps a pointer to this delegate, so it must stay referenced while capture runs.
		private FrameCapturedEventHandler _frameCapturedHandler;

		public SuVideologyDirectShowGrabber(SuMatrix matCapture)
		{
			// The native grabber is bound to the matrix's native object, not to the managed
			// SuMatrix wrapper.
			_pImpl = SUIMGPROC_CreateVidGrab(matCapture.Impl);
		}

		~SuVideologyDirectShowGrabber()
		{
			// If the grabber is never disposed, the finalizer still releases the native grabber.
			Dispose();
		}
		public override void Dispose()
		{
			// The zero check plus the reset means only the first Dispose call destroys the
			// grabber. Later calls, including the one from the finalizer, do nothing.
			if (_pImpl != IntPtr.Zero)
			{
				SUIMGPROC_DestroyVidGrab(_pImpl);
				_pImpl = IntPtr.Zero;
			}
		}

		public SUIMGPROC_HEADCAMTYPE GetCamType()
		{
			// With no handle, this reports Other instead of calling native code.
			if (_pImpl == IntPtr.Zero)
			{
				return SUIMGPROC_HEADCAMTYPE.Other;
			}
			return SUIMGPROC_GetCamType(_pImpl);
		}

		public int GetCaptureHeight()
		{
			// This returns 0 after Dispose, or when creation returned a null handle.
			if (_pImpl == IntPtr.Zero)
			{
				return 0;
			}
			return SUIMGPROC_GetCaptureHeight(_pImpl);
		}

		public int GetCaptureWidth()
		{
			if (_pImpl == IntPtr.Zero)
			{
				return 0;
			}
			return SUIMGPROC_GetCaptureWidth(_pImpl);
		}

		public double GetCurrentTimeMs()
		{
			// This has no zero-handle check, so the handle goes to native code as is.
			return SUIMGPROC_GetCurrentTime(_pImpl);
		}

		public int GetVideoHeight()
		{
			if (_pImpl == IntPtr.Zero)
			{
				return 0;
			}
			return SUIMGPROC_GetVideoHeight(_pImpl);
		}

		public int GetVideoWidth()
		{
			if (_pImpl == IntPtr.Zero)
			{
				return 0;
			}
			return SUIMGPROC_GetVideoWidth(_pImpl);
		}

		public bool HasRollingShutter()
		{
			return SUIMGPROC_HasRollingShutter(_pImpl);
		}

		public bool IsDeviceConnected()
		{
			return SUIMGPROC_IsDeviceConnected(_pImpl);
		}

		public bool IsValid()
		{
			// This is false after Dispose, or when native creation returned a null pointer.
			return _pImpl != IntPtr.Zero;
		}

		public void SetColorFilterSettings(SUIMGPROC_COLORFILTERSETTINGS stSettings)
		{
			SUIMGPROC_SetColorFilterSettings(_pImpl, ref stSettings);
		}

		public void SetDeinterlacingEnabled(bool bDeinterlacingEnabled)
		{
			SUIMGPROC_SetDeinterlacingEnabled(_pImpl, bDeinterlacingEnabled);
		}

		public void SetOnFrameCaptureCB(FrameCapturedEventHandler frameCapturedHandler)
		{
			// Native code keeps this function pointer, so the grabber holds the delegate until it
			// is replaced.
			_frameCapturedHandler = frameCapturedHandler;
			// The delegate is stored before registration, so it is already referenced when native
			// code receives the pointer.
			SUIMGPROC_SetOnFrameCaptureCB(_pImpl, frameCapturedHandler);
		}

		public bool Start()
		{
			// This returns the native result of starting capture.
			return SUIMGPROC_Start(_pImpl);
		}

		public void Stop()
		{
			SUIMGPROC_Stop(_pImpl);
		}
	}
}
