/*
 * Wraps a native motion detector built from a pattern matrix and a mask matrix. The constructor
 * creates the native object, DetectMotion queries it with a threshold and a position criterion,
 * and Dispose or the finalizer destroys it.
 */
using System;
using System.Runtime.InteropServices;

namespace LanmeTra
{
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

		public SuMotionDetector(SuMatrix pattern, SuMatrix mask, int skipCount)
		{
			_pImpl = SUIMGPROC_CreateMotionDet(pattern.Impl, mask.Impl, skipCount);
		}

		~SuMotionDetector()
		{
			Dispose();
		}

		public bool DetectMotion(int iThresh, SUIMGPROC_PIXELPOSITIONCRITERIUM eCriterium, ref SUIMGPROC_DPOINT pntPosition)
		{
			// The point is passed by ref, so the native call can write into the caller's struct.
			return SUIMGPROC_DetectMotion(_pImpl, iThresh, eCriterium, ref pntPosition);
		}

		public override void Dispose()
		{
			if (_pImpl != IntPtr.Zero)
			{
				SUIMGPROC_DestroyMotionDet(_pImpl);
				// Zeroing the handle makes any later Dispose, such as the finalizer's after an
				// explicit call, skip the destroy.
				_pImpl   = IntPtr.Zero;
			}
		}
	}
}
