using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace LanmeTra
{
	/// <summary>
	/// Wraps a native motion detector handle. The native object is always destroyed on Dispose,
	/// with no ownership flag.
	/// </summary>
	public class SuMotionDetector : SuImgProcDllObject
	{
		#region DLL_FUNCTIONS
		[DllImport("SuImgProc2.dll", CallingConvention = CallingConvention.StdCall)]
		static extern IntPtr SUIMGPROC_CreateMotionDet(IntPtr pMatPattern, IntPtr pMatMask, int dwSkipCount);

		[DllImport("SuImgProc2.dll", CallingConvention = CallingConvention.StdCall)]
		static extern void SUIMGPROC_DestroyMotionDet(IntPtr pMotDet);

		[DllImport("SuImgProc2.dll", CallingConvention = CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.I1)]
		static extern bool SUIMGPROC_DetectMotion(IntPtr pMotDet, int iThresh, SUIMGPROC_PIXELPOSITIONCRITERIUM eCriterium, ref SUIMGPROC_DPOINT pntPosition);
		#endregion

		[MethodImpl(MethodImplOptions.NoInlining)]
		public SuMotionDetector(SuMatrix pattern, SuMatrix mask, int skipCount)
		{
			_pImpl = SUIMGPROC_CreateMotionDet(pattern.Impl, mask.Impl, skipCount);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		~SuMotionDetector()
		{
			Dispose();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool DetectMotion(int iThresh, SUIMGPROC_PIXELPOSITIONCRITERIUM eCriterium, ref SUIMGPROC_DPOINT pntPosition)
		{
			// There is no handle check, so after Dispose a zero pointer is passed. pntPosition is
			// written by the native call.
			return SUIMGPROC_DetectMotion(_pImpl, iThresh, eCriterium, ref pntPosition);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void Dispose()
		{
			if (_pImpl != IntPtr.Zero)
			{
				SUIMGPROC_DestroyMotionDet(_pImpl);
				// Clearing the handle makes repeated Dispose calls and the finalizer harmless.
				_pImpl   = IntPtr.Zero;
			}
		}
	}
}
