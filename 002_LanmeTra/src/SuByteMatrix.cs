/*
 * Wraps a native 8-bit matrix held through the inherited _pImpl handle. The constructors create a
 * new or copied native matrix and mark it as owned, and the filter methods change its contents in
 * place through native calls. The copy, Get and size methods move or read data, and they return
 * false or 0 once the handle is zero. Dispose, also called from the finalizer, destroys the native
 * matrix a single time, and only when this wrapper owns it.
 */
using System;
using System.Runtime.InteropServices;
using LanmeTra;

namespace LanmeTra {

public class SuByteMatrix: SuImgProcDllObject {

   /// <summary>
   /// CopyDataFrom passes this matrix's handle first and the source matrix's handle second, so data
   /// flows from the second argument into the first. The one-byte result is read as a bool.
   /// </summary>
   [DllImport ("SuImgProc2.dll", CallingConvention = CallingConvention.StdCall)]
   [return: MarshalAs (UnmanagedType.I1)]
   static extern bool SUIMGPROC_CopyDataFromByteMat (IntPtr pImpl,
         IntPtr pUByteMat);

   /// <summary>
   /// Returns a new native matrix handle, which the calling constructor takes ownership of by
   /// setting _autoDispose.
   /// </summary>
   [DllImport ("SuImgProc2.dll", CallingConvention = CallingConvention.StdCall)]
   static extern IntPtr SUIMGPROC_CreateByteMat (int iWidth, int iHeight,
         bool bZeroInit);
                 
   [DllImport ("SuImgProc2.dll", CallingConvention = CallingConvention.StdCall)]
   static extern IntPtr SUIMGPROC_CreateByteMatCopy (IntPtr matToCopy);
                 
   [DllImport ("SuImgProc2.dll", CallingConvention = CallingConvention.StdCall)]
   static extern void SUIMGPROC_DestroyByteMat (IntPtr pImpl);

   [DllImport ("SuImgProc2.dll", CallingConvention = CallingConvention.StdCall)]
   static extern void SUIMGPROC_FilterByteMatAvg (IntPtr pImpl, int iRadius);

   [DllImport ("SuImgProc2.dll", CallingConvention = CallingConvention.StdCall)]
   static extern void SUIMGPROC_FilterByteMatThreshold (IntPtr pImpl,
                      byte btThresh, SUIMGPROC_MATTHRESH eThreshMethod);

   [DllImport ("SuImgProc2.dll", CallingConvention = CallingConvention.StdCall)]
   static extern void SUIMGPROC_FilterByteMatThresholdAdaptive (IntPtr pImpl,
         int iRadius, byte btConstant);

   [DllImport ("SuImgProc2.dll", CallingConvention = CallingConvention.StdCall)]
   static extern int SUIMGPROC_GetByteMatDataCnt (IntPtr pImpl);

   [DllImport ("SuImgProc2.dll", CallingConvention = CallingConvention.StdCall)]
   static extern int SUIMGPROC_GetByteMatHeight (IntPtr pImpl);

   /// <summary>
   /// Reads by flat index for Get(int); GetByteMatValue2 below reads by x and y instead.
   /// </summary>
   [DllImport ("SuImgProc2.dll", CallingConvention = CallingConvention.StdCall)]
   static extern byte SUIMGPROC_GetByteMatValue (IntPtr pImpl, int iIdx);

   [DllImport ("SuImgProc2.dll", CallingConvention = CallingConvention.StdCall)]
   static extern byte SUIMGPROC_GetByteMatValue2 (IntPtr pImpl, int x, int y);

   [DllImport ("SuImgProc2.dll", CallingConvention = CallingConvention.StdCall)]
   static extern int SUIMGPROC_GetByteMatWidth (IntPtr pImpl);

   [DllImport ("SuImgProc2.dll", CallingConvention = CallingConvention.StdCall)]
   static extern void SUIMGPROC_SetByteMatValue2 (IntPtr pImpl, byte btValue,
         int x, int y);

   /********* additional ********/

   // copy images to ByteMat for future proccesable needs
   [DllImport ("SuImgProc2.dll", CallingConvention = CallingConvention.StdCall)]
   [return: MarshalAs (UnmanagedType.I1)]
   static extern bool SUIMGPROC_CopyDataFrom8bitPixelBufferToByteMat
         (IntPtr pImpl, byte[] pbtBuffer);

   /// <summary>
   /// The byte[] is passed as a pointer to its elements, so the native side writes straight into
   /// the caller's array.
   /// </summary>
   [DllImport ("SuImgProc2.dll", CallingConvention = CallingConvention.StdCall)]
   [return: MarshalAs (UnmanagedType.I1)]
   static extern bool SUIMGPROC_CopyDataFromByteMatTo8bitPixelBuffer
      (IntPtr pImpl, byte[] pbtBuffer);

   /***********************************************************************/
   /*! 
   SUIMGPROC_FilterByteMatGaussBlur
   */
   [DllImport ("SuImgProc2.dll", CallingConvention = CallingConvention.StdCall)]
   static extern void SUIMGPROC_FilterByteMatGaussBlur (IntPtr pImpl,
         double dGaussBlurSigma);

   /// <summary>
   /// Set by the constructors, which create the native matrix; Dispose destroys only a matrix
   /// that this wrapper created.
   /// </summary>
   readonly bool _autoDispose = false;
   readonly int _iWidth = 0;
   readonly int _iHeight = 0;

   // KONSTRUKTOR, DESTRUKTOR

   /***********************************************************************/
   /*! 
      SuByteMatrix
   */
   public SuByteMatrix (int width, int height, bool zeroInit) {
      // Both constructors set _autoDispose to true, so every matrix they create is destroyed by
      // Dispose.
      _pImpl = SUIMGPROC_CreateByteMat (width, height, zeroInit);
      _autoDispose = true;
   }

   /***********************************************************************/
   /*! 
      SuByteMatrix
   */
   public SuByteMatrix (SuByteMatrix matToCopy) {
      // A null matToCopy throws NullReferenceException here. A disposed matToCopy passes a zero
      // handle to the native copy.
      _pImpl = SUIMGPROC_CreateByteMatCopy (matToCopy._pImpl);
      _autoDispose = true;
   }

   /***********************************************************************/
   /*! 
      ~SuByteMatrix
   */
   ~SuByteMatrix () {
      // Releases the native matrix only when this wrapper created it (_autoDispose).
      Dispose ();
   }

   // OEFFENTLICHE METHODEN

   /***********************************************************************/
   /*! 
   CopyDataFrom8bitPixelBuffer

   Copy data from a pixel buffer with 8-bit per pixel data without COlor
   map to the Byte mat
   
   Remaining:
   the buffer must be 4-byte aligned (else, it is cropped @end of each row)
   */
   public bool CopyDataFrom8bitPixelBuffer (byte[] pbtBuffer) {
      // The && short-circuits: after Dispose this returns false without calling native code. So
      // false means either no matrix or a failed copy.
      return _pImpl != IntPtr.Zero && SUIMGPROC_CopyDataFrom8bitPixelBufferToByteMat (_pImpl, pbtBuffer);
   }

   /***********************************************************************/
   /*! 
   CopyDataTo8bitPixelBuffer

   Copy data from the Byte mat to the given 8-bit pixel buffer without 
   Color map
   
   Remaining:
   the buffer must be 4-byte aligned (else, it is cropped @end of each row)
   */
   public bool CopyDataTo8bitPixelBuffer (byte[] pbtBuffer) {
      // The caller allocates pbtBuffer and native code fills it in place. A zero handle gives the
      // same false result as in the method above.
      return  _pImpl != IntPtr.Zero && SUIMGPROC_CopyDataFromByteMatTo8bitPixelBuffer (_pImpl, pbtBuffer);
   }

   /***********************************************************************/
   /*! 
   CopyDataFrom
   */
   public bool CopyDataFrom (SuByteMatrix matToCopy) {
      // Both handles must be nonzero. For example, if matToCopy was disposed, this returns false
      // and leaves this matrix unchanged.
      return (_pImpl != IntPtr.Zero && matToCopy._pImpl != IntPtr.Zero &&
         SUIMGPROC_CopyDataFromByteMat (_pImpl, matToCopy._pImpl));
   }

   /***********************************************************************/
   /*! 
   Dispose
   */
   public override void Dispose () {
      // The loop runs at most once because it zeroes _pImpl, which also makes a later finalizer
      // call do nothing. With _autoDispose false, the handle is never destroyed here.
      while (_autoDispose && _pImpl != IntPtr.Zero) {
         SUIMGPROC_DestroyByteMat (_pImpl);
         _pImpl = IntPtr.Zero;
      }
   }

   /***********************************************************************/
   /*! 
   FilterGaussBlur
   */
   public void FilterGaussBlur (double dGaussBlurSigma) {
      // Filters modify the matrix in place. Unlike the getters and copy methods, they pass _pImpl
      // without checking it for zero.
      SUIMGPROC_FilterByteMatGaussBlur (_pImpl, dGaussBlurSigma);
   }

   /***********************************************************************/
   /*! 
      FilterAvg
   */
   public void FilterAvg (int iRadius) {
      SUIMGPROC_FilterByteMatAvg (_pImpl, iRadius);
   }

   /***********************************************************************/
   /*! 
      FilterThreshold

      Filters a byte matrix with a threshold.
   */
   public void FilterThreshold (byte btThresh, SUIMGPROC_MATTHRESH eThreshMethod) {
      // Thresholding by btThresh with the chosen method happens entirely in native code; the enum
      // is passed as its integer value.
      SUIMGPROC_FilterByteMatThreshold (_pImpl, btThresh, eThreshMethod);
   }

   /***********************************************************************/
   /*! 
   FilterAdaptiveThreshold
   */
   public void FilterAdaptiveThreshold (int iRadius, byte btConstant) {
      SUIMGPROC_FilterByteMatThresholdAdaptive (_pImpl, iRadius, btConstant);
   }

   /***********************************************************************/
   /*! 
      Get value
   */
   public byte Get (int iIdx) {
      // After Dispose every getter returns 0, so a 0 from Get cannot tell a zero-valued pixel from
      // a missing matrix.
      if (_pImpl == IntPtr.Zero)
         return 0;
      return SUIMGPROC_GetByteMatValue (_pImpl, iIdx);
   }

   /***********************************************************************/
   /*! 
      Get value with x-/y-coordinates
      -> memory is organized like an image: (0,0) is in the upper left corner
   */
   public byte Get (int x, int y) {
      if (_pImpl == IntPtr.Zero)
         return 0;
      return SUIMGPROC_GetByteMatValue2 (_pImpl, x, y);
   }

   /***********************************************************************/
   /*! 
      GetDataCnt
   */
   public int GetDataCnt () {
      // A zero handle yields 0, the same count an empty matrix would give.
      if (_pImpl == IntPtr.Zero)
         return 0;
      return SUIMGPROC_GetByteMatDataCnt (_pImpl);
   }

   /***********************************************************************/
   /*! 
      GetHeight
   */
   public int GetHeight () {
      if (_pImpl == IntPtr.Zero)
         return 0;
      return SUIMGPROC_GetByteMatHeight (_pImpl);
   }

   /***********************************************************************/
   /*! 
      GetWidth
   */
   public int GetWidth () {
      // Width and height are asked of the native matrix on every call rather than kept in managed
      // fields.
      if (_pImpl == IntPtr.Zero)
         return 0;
      return SUIMGPROC_GetByteMatWidth (_pImpl);
   }
}

}
