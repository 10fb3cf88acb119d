/*
 * Wraps a native detector for a square blob in a binary image, kept through the inherited _pImpl
 * handle. The constructor builds the detector from an image matrix's handle and a threshold.
 * Detect passes that handle to the native search, which writes the found position into the
 * caller's point. Dispose, also run by the finalizer, destroys the detector once.
 */
using System;
using System.Runtime.InteropServices;
using ElriNia;

namespace LanmeTra {

public class SuBinarySquareBlobDetector: SuImgProcDllObject {

   [DllImport ("SuImgProc2.dll", CallingConvention = CallingConvention.StdCall)]
   static extern IntPtr SUIMGPROC_CreateBinarySquareBlobDet
      (IntPtr IMAGE, int thresh);
   
   [DllImport ("SuImgProc2.dll", CallingConvention = CallingConvention.StdCall)]
   static extern void SUIMGPROC_DestroyBinarySquareBlobDet
      (IntPtr pImpl);

   [DllImport ("SuImgProc2.dll", CallingConvention = CallingConvention.StdCall)]
   [return: MarshalAs (UnmanagedType.I1)]
   static extern bool SUIMGPROC_DetectBinarySquareBlob
      (IntPtr pImpl, SUIMGPROC_PIXELPOSITIONCRITERIUM eCriterium,
       [MarshalAs(UnmanagedType.I1)] bool bIsWhiteblob,
       ref SUIMGPROC_DPOINT pntPosition);

   // KONSTRUKTOR, DESTRUKTOR

   /***********************************************************************/
   /*! 
      SuBinarySquareBlobDetector
   */
   public SuBinarySquareBlobDetector (SuMatrix image, int threshold) {
      // Only the matrix's raw handle reaches native code; the threshold is passed through
      // unchanged.
      _pImpl = SUIMGPROC_CreateBinarySquareBlobDet (image.Impl, threshold);
   }

   /***********************************************************************/
   /*! 
      ~SuBinarySquareBlobDetector
   */
   ~SuBinarySquareBlobDetector () {
      // Dispose sets _pImpl to zero, so after an explicit Dispose this finalizer call does
      // nothing.
      Dispose ();
   }

   // OEFFENTLICHE METHODEN

   /***********************************************************************/
   /*! 
      Detect
   */
   public bool Detect (SUIMGPROC_PIXELPOSITIONCRITERIUM eCriterium, 
         bool bIsWhiteblob, ref SUIMGPROC_DPOINT pntPosition) {
      // pntPosition is passed by reference so the native search can write the position into it.
      // The one-byte native result is read as the bool returned here.
      return SUIMGPROC_DetectBinarySquareBlob (_pImpl, eCriterium, 
            bIsWhiteblob, ref pntPosition);
   }

   /***********************************************************************/
   /*! 
      Dispose
   */
   public override void Dispose () {
      // The body runs at most once, because it zeroes _pImpl right after destroying the detector.
      while (_pImpl != IntPtr.Zero) {
         SUIMGPROC_DestroyBinarySquareBlobDet (_pImpl);
         _pImpl = IntPtr.Zero;
      }
   }
}

}
