using System;
using System.Runtime.InteropServices;

namespace LanmeTra
{
	public class SuMatrix : SuImgProcDllObject, ISuMatrix
	{
		/// <summary>
		/// When false, Dispose never destroys the native matrix, so the native memory belongs to
		/// another owner and must outlive this wrapper.
		/// </summary>
		private readonly bool ownsPointer;
		/// <summary>
		/// Cached dimensions returned by Height and Width. They are readonly, so they stay the same
		/// after Dispose, while GetHeight and GetWidth then return 0.
		/// </summary>
		private readonly int imgHeight;

		private readonly int imgWidth;

		#region DLL_FUNCTIONS

		// destruction of all data stored in the image object
		[DllImport("SuImgProc2.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern void SUIMGPROC_Clear(IntPtr pImg);

		// copy all image data from another image to this image
		[DllImport("SuImgProc2.dll", CallingConvention = CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.I1)]
		private static extern bool SUIMGPROC_CopyDataFrom(IntPtr pImgToCopyTo, IntPtr pImgToCopyFrom);

		// copy part of image data from another image to this image
		[DllImport("SuImgProc2.dll", CallingConvention = CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.I1)]
		private static extern bool SUIMGPROC_CopyDataFrom_Partial(IntPtr pImgToCopyTo, IntPtr pImgToCopyFrom, int iXorigin, int iYorigin, bool bIntersectionOnly);

		// copy all image data from a pixel buffer containing bytes/pixels to this image
		[DllImport("SuImgProc2.dll", CallingConvention = CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.I1)]
		private static extern bool SUIMGPROC_CopyDataFrom8bitPixelBuffer(IntPtr pImgToCopyTo, byte[] pbtBuffer);

		// copy part of image data from a pixel buffer to this image
		[DllImport("SuImgProc2.dll", CallingConvention = CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.I1)]
		private static extern bool SUIMGPROC_CopyDataFrom8bitPixelBuffer_Partial(IntPtr        pImgToCopyTo
			, byte[] pbtBuffer, int iXorigin, int iYorigin
			, int    iBufferPixelWidth, int iBufferPixelHeight);

		// allocate and create an instance of SuMatrix image to be managed from MFC projects
		[DllImport("SuImgProc2.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern IntPtr SUIMGPROC_CreateMat(int iWidth, int iHeight, bool bMsStrictOwnership);

		// allocate and create an instance of SuMatrix image to be managed from MFC projects
		[DllImport("SuImgProc2.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern IntPtr SUIMGPROC_CreateMatCopy(IntPtr pMatToCopyFrom);

		// deinterlace the data of this image object
		[DllImport("SuImgProc2.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern void SUIMGPROC_Deinterlace(IntPtr pMat);

		// delete the native image instance
		[DllImport("SuImgProc2.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern void SUIMGPROC_DestroyMat(IntPtr pMat);

		// set each pixel in the image object to be the average of neighbouring pixels within a certain diameter, iRadius
		[DllImport("SuImgProc2.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern void SUIMGPROC_FilterAvg(IntPtr pMat, int iRadius);

		// Canny filter (edge detect)
		[DllImport("SuImgProc2.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern void SUIMGPROC_FilterCanny(IntPtr pMat, ref SUIMGPROC_CANNYFILTERSETTINGS pstCannySettings, IntPtr pMatOutDir, IntPtr pMatOutGx, IntPtr pMatOutGy);

		// Apply Guassian blur (2nd order derivative of gauss for edge detection)
		[DllImport("SuImgProc2.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern void SUIMGPROC_FilterGaussBlur(IntPtr pMat, double dGaussBlurSigma);

		// apply edge detection to this image
		[DllImport("SuImgProc2.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern void SUIMGPROC_FilterGradient(IntPtr pMat, int iEdgeDetRadius, SUIMGPROC_FILTERDIR eDirection, IntPtr pMatOutDir, IntPtr pMatOutGx, IntPtr pMatOutGy);

		// compare and write '1' for each pixel in the image that is within the threshold limits
		[DllImport("SuImgProc2.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern void SUIMGPROC_FilterHysteresisThresh(IntPtr pMat, int iThreshLow, int iThreshHigh);

		// set each pixel in the image object to be the median value of some pixels around it within a radius of iRadius
		[DllImport("SuImgProc2.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern void SUIMGPROC_FilterMedian(IntPtr pMat, int iRadius);

		// keep only local maxima and remove other pixels in the edge direction
		[DllImport("SuImgProc2.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern void SUIMGPROC_FilterNonMaxSuppr(IntPtr pMat, SUIMGPROC_FILTERDIR eDirection);

		// keep only local maxima and remove other pixels in the edge direction
		[DllImport("SuImgProc2.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern void SUIMGPROC_FilterNonMaxSupprGradient(IntPtr pMat, IntPtr pMatGradientDirections);

		// erode and dilate and smoothen out lines of a certain thickness until they are perfectly cut through. Intended for multiple use of the same iThex parameter, but at different size iteration (images must have same size)
		[DllImport("SuImgProc2.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern void SUIMGPROC_FilterThickLine(IntPtr pMat, int iLineThicknessPix, bool bDarkLine, bool bHorizontal);

		// applies some thresholding technique to the image
		[DllImport("SuImgProc2.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern void SUIMGPROC_FilterThreshold(IntPtr pMat, int iThresh, SUIMGPROC_MATTHRESH eThreshMethod);

		// applies some thresholding technique to the image
		[DllImport("SuImgProc2.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern void SUIMGPROC_FilterThresholdAdaptive(IntPtr pMat, int iRadius, int iConstant);

		// applies some thresholding technique to the image, without changing the data values
		[DllImport("SuImgProc2.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern void SUIMGPROC_FilterThresholdWithoutNormalization(IntPtr pMat, int iThresh, SUIMGPROC_MATTHRESH eThreshMethod);

		// get the image pixel value
		[DllImport("SuImgProc2.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern int SUIMGPROC_Get(IntPtr pMat, int iIdx);

		[DllImport("SuImgProc2.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern int SUIMGPROC_Get2(IntPtr pMat, int x, int y);

		[DllImport("SuImgProc2.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern int SUIMGPROC_GetDataCnt(IntPtr pMat);

		[DllImport("SuImgProc2.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern int SUIMGPROC_GetHeight(IntPtr pMat);

		[DllImport("SuImgProc2.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern int SUIMGPROC_GetLower(IntPtr pMat);

		// get max value in the image
		[DllImport("SuImgProc2.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern int SUIMGPROC_GetMaxValue(IntPtr pMat, ref int x, ref int y);

		[DllImport("SuImgProc2.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern int SUIMGPROC_GetUpper(IntPtr pMat);

		// get image dimensions [pixels]
		[DllImport("SuImgProc2.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern int SUIMGPROC_GetWidth(IntPtr pMat);

		// increment the image pixel value
		[DllImport("SuImgProc2.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern void SUIMGPROC_Inc2(IntPtr pMat, int iValue, int x, int y);

		// set the image pixel value
		[DllImport("SuImgProc2.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern void SUIMGPROC_Set2(IntPtr pMat, int iValue, int x, int y);

		// save all bitmap data to a file, only intended for analysis and saving masks
		[DllImport("SuImgProc2.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
		[return: MarshalAs(UnmanagedType.I1)]
		private static extern bool SUIMGPROC_WriteToBmpFile(IntPtr pMat, string szBmpFilePath, IntPtr pMatDir);
		#endregion

		~SuMatrix()
		{
			// The finalizer releases the native matrix if Dispose was not called. Dispose sets the
			// pointer to zero, so a second call does nothing.
			Dispose();
		}

		public SuMatrix(int width, int height, bool bMsStrictOwnership)
		{
			_pImpl = SUIMGPROC_CreateMat(width, height, bMsStrictOwnership);
			ownsPointer = true;
			imgWidth = width;
			imgHeight = height;
		}

		public SuMatrix(SuMatrix matToCopy)
		{
			_pImpl = SUIMGPROC_CreateMatCopy(matToCopy._pImpl);
			ownsPointer = true;
			imgWidth = matToCopy.Width;
			imgHeight = matToCopy.Height;
		}

		public int Height
		{
			get { return imgHeight; }
		}

		public int Width
		{
			get { return imgWidth; }
		}

		// destruction of all data stored in the image object
		public void Clear()
		{
			if (_pImpl != IntPtr.Zero)
				SUIMGPROC_Clear(_pImpl);
		}

		// copy all image data from another image to this image
		public bool CopyDataFrom(SuMatrix matToCopy)
		{
			// Both native pointers must be live. A disposed source or target gives false without
			// calling into the library. A null matToCopy throws before this check.
			if (_pImpl != IntPtr.Zero && matToCopy._pImpl != IntPtr.Zero)
			{
				return SUIMGPROC_CopyDataFrom(_pImpl, matToCopy._pImpl);
			}

			return false;
		}

		// copy part of image data from another image to this image
		public bool CopyDataFrom_Partial(SuMatrix matToCopy, int iXorigin, int iYorigin, bool intersectionOnly = false)
		{
			if (_pImpl != IntPtr.Zero && matToCopy._pImpl != IntPtr.Zero)
			{
				return SUIMGPROC_CopyDataFrom_Partial(_pImpl, matToCopy._pImpl, iXorigin, iYorigin, intersectionOnly);
			}

			return false;
		}

		// copy all image data from a pixel buffer containing bytes/pixels to this image
		public bool CopyDataFrom8bitPixelBuffer(byte[] pbtBuffer)
		{
			// Only the native handle is checked. The buffer is passed as it is, so its length must
			// match what the native copy expects.
			if (_pImpl != IntPtr.Zero)
				return SUIMGPROC_CopyDataFrom8bitPixelBuffer(_pImpl, pbtBuffer);

			return false;
		}

		// copy part of image data from a pixel buffer to this image
		public bool CopyDataFrom8bitPixelBuffer_Partial(byte[] pbtBuffer, int iXorigin, int iYorigin, int iBufferPixelWidth, int iBufferPixelHeight)
		{
			if (_pImpl != IntPtr.Zero)
				return SUIMGPROC_CopyDataFrom8bitPixelBuffer_Partial(_pImpl, pbtBuffer, iXorigin, iYorigin, iBufferPixelWidth, iBufferPixelHeight);

			return false;
		}

		// opposite way of CopyDataFrom_Partial()
		public bool CopyDataPartialTo(SuMatrix matPartial, int originXpix, int originYpix)
		{
			// Arguments are swapped so that this matrix is the source and matPartial is the
			// target. The default intersectionOnly of false is always used.
			return matPartial.CopyDataFrom_Partial(this, originXpix, originYpix);
		}

		// copy all image data from this image to a pixel buffer with width and height pixelsizes (each byte represents one pixel)
		public bool CopyDataTo8bitPixelBuffer(byte[] pbtBuffer)
		{
			// Dimensions are read from the native object here, not from the cached Height and
			// Width fields.
			int iWidth = GetWidth();
			int iHeight = GetHeight();
			int iPixCnt = GetDataCnt();

			// A disposed or empty matrix reports zero for every dimension, so the method returns
			// false and leaves the buffer untouched.
			if (iWidth <= 0 || iHeight <= 0 || iPixCnt <= 0)
				return false;

			// Scale factor that maps the native value range onto 0..255. For a range of 0..1023 it
			// is 1023 / 255 ≈ 4.01, so a pixel of 512 becomes Math.Round(127.7) = 128. Values are
			// shifted by GetLower() first, so the lower bound maps to 0.
			int iLower = GetLower();
			double dConstDiv = (GetUpper() - iLower) / 255.0;

			// A factor of exactly 1.0 means the range is already 255 wide, so values are cast
			// directly and the rounding division is skipped. If the upper and lower bounds are
			// equal the factor is 0 and the division gives infinity or NaN, which the byte cast
			// does not guard against.
			if (dConstDiv != 1.0)
			{
				// The buffer must hold at least GetDataCnt() bytes. A shorter array throws
				// IndexOutOfRangeException partway through and leaves the earlier bytes already
				// written.
				for (int i = 0; i < iPixCnt; i++)
					pbtBuffer[i] = (byte)Math.Round((Get(i) - iLower) / dConstDiv);
			}
			else
			{
				for (int i = 0; i < iPixCnt; i++)
					pbtBuffer[i] = (byte)(Get(i) - iLower);
			}

			return true;
		}

		// deinterlace the data of this image object
		public void Deinterlace()
		{
			// Unlike the accessors, this and the other filter calls do not check the handle, so
			// after Dispose a zero pointer goes to the native library.
			SUIMGPROC_Deinterlace(_pImpl);
		}

		// delete the native image instance
		public override void Dispose()
		{
			// only destroy image if this object owns it
			if (!ownsPointer)
				return;

			if (_pImpl != IntPtr.Zero)
			{
				// The pointer is cleared right after destruction so that the guarded accessors
				// return 0 and later Dispose calls do not free the memory twice.
				SUIMGPROC_DestroyMat(_pImpl);
				_pImpl = IntPtr.Zero;
			}
		}

		// set each pixel in the image object to be the average of neighbouring pixels within a certain diameter, iRadius
		public void FilterAvg(int iRadius)
		{
			SUIMGPROC_FilterAvg(_pImpl, iRadius);
		}

		// Canny filter (edge detect)
		public void FilterCanny(SUIMGPROC_CANNYFILTERSETTINGS stCannySettings, SuMatrix matOutDir, SuMatrix matOutGx, SuMatrix matOutGy)
		{
			// All three output matrices must be non-null wrappers. Their handles are filled in by
			// the native call.
			SUIMGPROC_FilterCanny(_pImpl, ref stCannySettings, matOutDir._pImpl, matOutGx._pImpl, matOutGy._pImpl);
		}

		// Apply Guassian blur (2nd order derivative of gauss for edge detection)
		public void FilterGaussBlur(double dGaussBlurSigma)
		{
			SUIMGPROC_FilterGaussBlur(_pImpl, dGaussBlurSigma);
		}

		// apply edge detection to this image
		public void FilterGradient(int iEdgeDetRadius, SUIMGPROC_FILTERDIR eDirection, SuMatrix matOutDir, SuMatrix matOutGx, SuMatrix matOutGy)
		{
			SUIMGPROC_FilterGradient(_pImpl, iEdgeDetRadius, eDirection, matOutDir._pImpl, matOutGx._pImpl, matOutGy._pImpl);
		}

		// compare and write '1' for each pixel in the image that is within the threshold limits
		public void FilterHysteresisThreshold(int iThreshLow, int iThreshHigh)
		{
			SUIMGPROC_FilterHysteresisThresh(_pImpl, iThreshLow, iThreshHigh);
		}

		// set each pixel in the image object to be the median value of some pixels around it within a radius of iRadius
		public void FilterMedian(int iMedianRadius)
		{
			SUIMGPROC_FilterMedian(_pImpl, iMedianRadius);
		}

		// keep only local maxima and remove other pixels in the edge direction
		public void FilterNonMaxSuppr(SUIMGPROC_FILTERDIR eDirection)
		{
			SUIMGPROC_FilterNonMaxSuppr(_pImpl, eDirection);
		}

		// keep only local maxima and remove other pixels in the edge direction
		public void FilterNonMaxSupprGradient(SuMatrix matOutDir)
		{
			SUIMGPROC_FilterNonMaxSupprGradient(_pImpl, matOutDir._pImpl);
		}

		// erode and dilate and smoothen out lines of a certain thickness until they are perfectly cut through. Intended for multiple use of the same iThex parameter, but at different size iteration (images must have same size)
		public void FilterThickLine(int iLineThicknessPix, bool bDarkLine, bool bHorizontal)
		{
			SUIMGPROC_FilterThickLine(_pImpl, iLineThicknessPix, bDarkLine, bHorizontal);
		}

		// applies some thresholding technique to the image
		public void FilterThreshold(int iThresh, SUIMGPROC_MATTHRESH eThreshMethod, bool bNormalize = true)
		{
			// The normalizing variant is the default. Passing false selects the native call that
			// thresholds without rescaling the data values.
			if (bNormalize)
				SUIMGPROC_FilterThreshold(_pImpl, iThresh, eThreshMethod);
			else
				SUIMGPROC_FilterThresholdWithoutNormalization(_pImpl, iThresh, eThreshMethod);
		}

		// applies some thresholding technique to the image
		public void FilterThresholdAdaptive(int iRadius, int iConstant)
		{
			SUIMGPROC_FilterThresholdAdaptive(_pImpl, iRadius, iConstant);
		}

		// get the image pixel value
		public int Get(int iIdx)
		{
			// A zero handle yields 0, which cannot be told apart from a real pixel value of 0.
			return _pImpl != IntPtr.Zero ? SUIMGPROC_Get(_pImpl, iIdx) : 0;
		}

		public int Get(int x, int y)
		{
			return _pImpl != IntPtr.Zero ? SUIMGPROC_Get2(_pImpl, x, y) : 0;
		}

		public int GetDataCnt()
		{
			return _pImpl != IntPtr.Zero ? SUIMGPROC_GetDataCnt(_pImpl) : 0;
		}

		public int GetHeight()
		{
			return _pImpl != IntPtr.Zero ? SUIMGPROC_GetHeight(_pImpl) : 0;
		}

		public int GetLower()
		{
			return _pImpl != IntPtr.Zero ? SUIMGPROC_GetLower(_pImpl) : 0;
		}

		// get max value in the image
		public int GetMaxValue(out int x, out int y)
		{
			// The out parameters are initialised so they can be passed by ref to the native call.
			x = 0;
			y = 0;
			// There is no handle check, so after Dispose a zero pointer reaches the native
			// library.
			return SUIMGPROC_GetMaxValue(_pImpl, ref x, ref y);
		}

		public int GetUpper()
		{
			return _pImpl != IntPtr.Zero ? SUIMGPROC_GetUpper(_pImpl) : 0;
		}

		// get image dimensions [pixels]
		public int GetWidth()
		{
			return _pImpl != IntPtr.Zero ? SUIMGPROC_GetWidth(_pImpl) : 0;
		}

		public bool HasSameDimensionsAs(ISuMatrix mat)
		{
			// The comparison uses live dimensions, so two disposed matrices, or one disposed
			// matrix and an empty one, compare equal at 0×0.
			return (GetWidth() == mat.GetWidth()) && (GetHeight() == mat.GetHeight());
		}

		// increment the image pixel value
		public void Inc(int iValue, int x, int y)
		{
			// Writes through a disposed wrapper are ignored silently.
			if (_pImpl != IntPtr.Zero)
				SUIMGPROC_Inc2(_pImpl, iValue, x, y);
		}

		// set the image pixel value
		public void Set(int iValue, int x, int y)
		{
			if (_pImpl != IntPtr.Zero)
				SUIMGPROC_Set2(_pImpl, iValue, x, y);
		}

		// save all bitmap data to a file, only intended for analysis and saving masks
		public void WriteToBmpFile(string filePath, SuMatrix matDir = null)
		{
			// A null matDir is passed as a zero pointer. The native success result is discarded,
			// so a failed write goes unreported.
			SUIMGPROC_WriteToBmpFile(_pImpl, filePath, matDir == null ? IntPtr.Zero : matDir._pImpl);
		}
	}
}
