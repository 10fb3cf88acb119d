using System;
using System.Runtime.InteropServices;

namespace LanmeTra {
/// <summary>
/// This class encapsulates media feature detection algorithms.
///
/// This class uses Canny for edge detection. 
/// The gentle edge is the chord between begin and end of the last detected pixel line in
/// the main direction (there must be an unambiguous main direction).
/// 
/// The detections work on rectangulary media, with the arrangement that
/// the feature we are looking for is always on the upper media border, even in the case
/// the image is rotated.
/// </summary>
public class SuCannyDetector: SuImgProcDllObject {

   /// <summary>
   /// The constructor takes the source, debug, processing and analysis matrices plus the circle
   /// method, and returns the handle kept in _pImpl.
   /// </summary>
   [DllImport ("SuImgProc2.dll", CallingConvention = CallingConvention.StdCall)]
   static extern IntPtr SUIMGPROC_CreateCannyDet (IntPtr BYTE_MAT, 
         IntPtr DEBUG_BYTE_MAT, IntPtr MAT_PROC,
         IntPtr MAT_ANALYZE, SUIMGPROC_CIRCLEDETECTIONMETHOD eCircleMethod);
                 
   [DllImport ("SuImgProc2.dll", CallingConvention = CallingConvention.StdCall)]
   static extern void SUIMGPROC_DestroyCannyDet (IntPtr pImpl);

   [DllImport ("SuImgProc2.dll", CallingConvention = CallingConvention.StdCall)]
   [return: MarshalAs (UnmanagedType.I1)]
   static extern bool SUIMGPROC_DetectCircle (IntPtr pImpl, int iThreshold,
         double dExpectedMarkSize, int iMarkSizeTolerancePerc,
         ref SUIMGPROC_FEATUREMARK stMark);

   [DllImport ("SuImgProc2.dll", CallingConvention = CallingConvention.StdCall)]
   [return: MarshalAs (UnmanagedType.I1)]
   static extern bool SUIMGPROC_DetectCross (IntPtr pImpl, double dExpectedMarkSize,
         double dExpectedLineWidth, int iMarkSizeTolerancePerc,
         int iLineWidthTolerancePerc, ref SUIMGPROC_FEATURECROSSMARK stMark);

   [DllImport ("SuImgProc2.dll", CallingConvention = CallingConvention.StdCall)]
   [return: MarshalAs (UnmanagedType.I1)]
   static extern bool SUIMGPROC_DetectCross2 (IntPtr pImpl,
         double dExpectedMarkSize, int iMarkSizeTolerancePerc,
         double dMinLineWidth, double dMaxLineWidth,
         ref SUIMGPROC_FEATURECROSSMARK stMark);

   /***********************************************************************/
   /*! 
      Detect Square
   */
   [DllImport ("SuImgProc2.dll", CallingConvention = CallingConvention.StdCall)]
   [return: MarshalAs (UnmanagedType.I1)]
   static extern bool SUIMGPROC_DetectSquare (IntPtr pImpl, int iExpectedMarkSize,
         int iMarkSizeTolerancePerc, ref SUIMGPROC_FEATUREMARK stMark);

   [DllImport ("SuImgProc2.dll", CallingConvention = CallingConvention.StdCall)]
   [return: MarshalAs (UnmanagedType.I1)]
   static extern bool SUIMGPROC_DetectSquare2 (IntPtr pImpl, int iLineMaxDistDiffPix,
         ref SUIMGPROC_FEATUREMARK stMark);

   [DllImport ("SuImgProc2.dll", CallingConvention = CallingConvention.StdCall)]
   [return: MarshalAs (UnmanagedType.I1)]
   static extern bool SUIMGPROC_DetectMediaCorner (IntPtr pImpl,
         SUIMGPROC_CONTRAST eContrast, int iMinLineLengthPix, 
         SUIMGPROC_CORNERORIENTATION eOrientation,
         ref SUIMGPROC_DPOINT pntDesiredPosition, ref SUIMGPROC_DPOINT pntCorner);

   /// <summary>
   /// Here pntDesiredPosition is passed by value, while DetectMediaCorner passes it by ref; the
   /// signatures have to match the native exports exactly.
   /// </summary>
   [DllImport ("SuImgProc2.dll", CallingConvention = CallingConvention.StdCall)]
   [return: MarshalAs (UnmanagedType.I1)]
   static extern bool SUIMGPROC_DetectOposLine (IntPtr pImpl,
         SUIMGPROC_CONTRAST eContrast, bool bBottomLineOnly,
         int iMinOposLineThicknessPix, int iMaxOposLineThicknessPix,
         int iTopLineMinLengthPix, int iBottomLineMinLengthPix,
         SUIMGPROC_OPOSLINETYPE eLineType, SUIMGPROC_LINECRITERIUM eCriterium,
         SUIMGPROC_LINEORIENTATION eOrientation,
         SUIMGPROC_DPOINT pntDesiredPosition,
         ref SUIMGPROC_FEATUREDLINE stOposLine,
         ref SUIMGPROC_CONTRAST eDetectedContrast);

   /// <summary>
   /// useDesiredPosition is marshalled as one byte. The bool in DetectOposLine has no such
   /// attribute, so it uses the default 4-byte Win32 BOOL.
   /// </summary>
   [DllImport ("SuImgProc2.dll", CallingConvention = CallingConvention.StdCall)]
   [return: MarshalAs (UnmanagedType.I1)]
   static extern bool SUIMGPROC_DetectOposLineRightCorner (IntPtr pImpl,
         SUIMGPROC_CONTRAST eContrast, int iMinLineLengthPix,
         SUIMGPROC_LINEORIENTATION eOrientation,
         int iCornerLineMaxDistDiffPix, 
         [MarshalAs (UnmanagedType.I1)] bool useDesiredPosition, 
         SUIMGPROC_DPOINT pntDesired, ref SUIMGPROC_DPOINT pntCorner);

   // The matrices handed to native code stay referenced as long as this detector lives.
   readonly SuByteMatrix _byteMat;
   readonly SuByteMatrix _debugByteMat;
   readonly SuMatrix _matProc;
   readonly SuMatrix _matAnalyze;

   // KONSTRUKTOR, DESTRUKTOR

   /***********************************************************************/
   /*! 
      SuCannyDetector
   */
   public SuCannyDetector (SuByteMatrix byteMat, SuByteMatrix debugByteMat, SuMatrix matProc,
         SuMatrix matAnalyze, SUIMGPROC_CIRCLEDETECTIONMETHOD circleMethod) {
      _byteMat = byteMat;
      _debugByteMat = debugByteMat;
      _matProc = matProc;
      _matAnalyze = matAnalyze;
      _pImpl = SUIMGPROC_CreateCannyDet (byteMat.Impl, debugByteMat == null ? IntPtr.Zero : debugByteMat.Impl,
            matProc == null ? IntPtr.Zero : matProc.Impl, matAnalyze == null ? IntPtr.Zero : matAnalyze.Impl, circleMethod);
   }

   /***********************************************************************/
   /*! 
      Destructor
   */
   ~SuCannyDetector () {
      // Frees the native Canny detector if Dispose was never called explicitly.
      Dispose ();
   }

   // OEFFENTLICHE METHODEN

   /***********************************************************************/
   /*! 
      DetectCircle
   */
   public bool DetectCircle (int iThreshold, double dExpectedMarkSize,
         int iMarkSizeTolerancePerc, ref SUIMGPROC_FEATUREMARK stMark) {
      // All detect methods pass _pImpl through unchecked; after Dispose it is zero.
      return SUIMGPROC_DetectCircle (_pImpl, iThreshold, dExpectedMarkSize,
            iMarkSizeTolerancePerc, ref stMark);
   }

   /***********************************************************************/
   /*! 
      DetectCross
   */
   public bool DetectCross (double dExpectedMarkSize, double dExpectedLineWidth,
         int iMarkSizeTolerancePerc, int iLineWidthTolerancePerc,
         ref SUIMGPROC_FEATURECROSSMARK stMark) {
      return SUIMGPROC_DetectCross (_pImpl, dExpectedMarkSize, dExpectedLineWidth,
            iMarkSizeTolerancePerc, iLineWidthTolerancePerc, ref stMark);
   }

   /***********************************************************************/
   /*! 
      DetectCross2
   */
   public bool DetectCross2 (double dExpectedMarkSize,
         int iMarkSizeTolerancePerc, double dMinLineWidth,
         double dMaxLineWidth, ref SUIMGPROC_FEATURECROSSMARK stMark) {
      return SUIMGPROC_DetectCross2 (_pImpl, dExpectedMarkSize,
            iMarkSizeTolerancePerc, dMinLineWidth, dMaxLineWidth, ref stMark);
   }

   /***********************************************************************/
   /*! 
      DetectMediaCorner

      This one exists because of a second edge starting where the first ends
   */
   public bool DetectMediaCorner (SUIMGPROC_CONTRAST eContrast, int iMinLineLengthPix,
         SUIMGPROC_CORNERORIENTATION eOrientation, SUIMGPROC_DPOINT pntDesiredPosition,
         ref SUIMGPROC_DPOINT pntCorner) {
      // The desired position goes to the native side by ref, so any change it makes is visible
      // only in this method's local copy and never reaches the caller.
      return SUIMGPROC_DetectMediaCorner (_pImpl, eContrast, iMinLineLengthPix, eOrientation,
            ref pntDesiredPosition, ref pntCorner);
   }

   /***********************************************************************/
   /*! 
      DetectMediaEdge
      
   This function is from version 2.2 on. It calls the overloaded
   function with arguments which fit the previously used code.
   */
   public bool DetectMediaEdge (SUIMGPROC_CONTRAST eContrast, int iLineMinLengthPix,
         SUIMGPROC_MEDIALINETYPE eLineType, SUIMGPROC_LINECRITERIUM eCriterium,
         SUIMGPROC_LINEORIENTATION eOrientation,
         SUIMGPROC_DPOINT pntDesiredPosition, ref SUIMGPROC_FEATUREDLINE stOposLine) {
      // Maps a single media edge onto the matching poster side of the opposite-line search, so
      // both use the same native code.
      SUIMGPROC_OPOSLINETYPE eOposLineType;

      switch (eLineType) {
         case SUIMGPROC_MEDIALINETYPE.Left:
            eOposLineType = SUIMGPROC_OPOSLINETYPE.PosterLeft;
            break;
         case SUIMGPROC_MEDIALINETYPE.Right:
            eOposLineType = SUIMGPROC_OPOSLINETYPE.PosterRight;
            break;
         case SUIMGPROC_MEDIALINETYPE.Top:
            eOposLineType = SUIMGPROC_OPOSLINETYPE.PosterTop;
            break;
         case SUIMGPROC_MEDIALINETYPE.Bottom:
            eOposLineType = SUIMGPROC_OPOSLINETYPE.PosterBottom;
            break;
         // Any value outside the four sides falls back to the right edge rather than failing.
         default:
            eOposLineType = SUIMGPROC_OPOSLINETYPE.PosterRight;
            break;
      }

      // Receives the detected contrast, which this wrapper then discards.
      SUIMGPROC_CONTRAST tmpContrast = SUIMGPROC_CONTRAST.DontCare;
      // Bottom line only, with zero thickness limits and zero top-line length, so only
      // iLineMinLengthPix limits the search.
      return DetectOposLine (eContrast, true, 0, 0, 0,
            iLineMinLengthPix, eOposLineType,
            eCriterium, eOrientation, pntDesiredPosition, ref stOposLine, ref tmpContrast);
   }

   /***********************************************************************/
   /*! 
      DetectOposLine

   The following was from version 2.2 on:
   This detects opposite lines in the following way:
   The top and the bottom edge of the opposite line are searched seperately.
   Then as many top edge lines as found are checked against bottom edges.
   This can be avoided by separating this calls into two searches (one for
   the top edge line, one for the following bottom edge line).
   Note: You should ensure before amybe by detectiong the corner that this
   scan really detects the right thing, especially if there is something like
   a content border.
   */
   public bool DetectOposLine (SUIMGPROC_CONTRAST eContrast, bool bBottomLineOnly,
         int iMinOposLineThicknessPix, int iMaxOposLineThicknessPix,
         int iTopLineMinLengthPix, int iBottomLineMinLengthPix,
         SUIMGPROC_OPOSLINETYPE eLineType, SUIMGPROC_LINECRITERIUM eCriterium,
         SUIMGPROC_LINEORIENTATION eOrientation,
         SUIMGPROC_DPOINT pntDesiredPosition,
         ref SUIMGPROC_FEATUREDLINE stOposLine,
         ref SUIMGPROC_CONTRAST eDetectedContrast) {
      // eDetectedContrast reports the contrast that was actually found, which helps when the
      // DontCare contrast was requested.
      return SUIMGPROC_DetectOposLine (_pImpl, eContrast, bBottomLineOnly,
            iMinOposLineThicknessPix, iMaxOposLineThicknessPix,
            iTopLineMinLengthPix, iBottomLineMinLengthPix, eLineType,
            eCriterium, eOrientation, pntDesiredPosition, 
            ref stOposLine, ref eDetectedContrast);
   }

   /***********************************************************************/
   /*! 
      DetectOposLineRightCorner

   iMinLineLength: Min length of single lines
   iCornerLineMaxDistDiffPix: Max distance between identified corner lines
   */
   public bool DetectOposLineRightCorner (SUIMGPROC_CONTRAST eContrast, 
         int iMinLineLengthPix, SUIMGPROC_LINEORIENTATION eOrientation,
         int iCornerLineMaxDistDiffPix, bool useDesiredPosition,
         SUIMGPROC_DPOINT pntDesired, ref SUIMGPROC_DPOINT pntCorner) {
      // pntDesired is used only when useDesiredPosition is true; otherwise the native side
      // searches without it.
      return SUIMGPROC_DetectOposLineRightCorner (_pImpl, eContrast, 
            iMinLineLengthPix, eOrientation, iCornerLineMaxDistDiffPix,
            useDesiredPosition, pntDesired, ref pntCorner);
   }

   /***********************************************************************/
   /*! 
      DetectSquare
   */
   public bool DetectSquare (int iExpectedMarkSize, int iMarkSizeTolerancePerc,
         ref SUIMGPROC_FEATUREMARK stMark) {
      return SUIMGPROC_DetectSquare (_pImpl, iExpectedMarkSize, iMarkSizeTolerancePerc, ref stMark);
   }

   /***********************************************************************/
   /*! 
      DetectSquare2
   */
   public bool DetectSquare2 (int iLineMaxDistDiffPix, ref SUIMGPROC_FEATUREMARK stMark) {
      return SUIMGPROC_DetectSquare2 (_pImpl, iLineMaxDistDiffPix, ref stMark);
   }

   /***********************************************************************/
   /*! 
      Dispose
   */
   public override void Dispose () {
      // The handle is zeroed after one pass, so the loop runs at most once and later calls do
      // nothing.
      while (_pImpl != IntPtr.Zero) {
         SUIMGPROC_DestroyCannyDet (_pImpl);
         _pImpl = IntPtr.Zero;
      }
   }
}

}
