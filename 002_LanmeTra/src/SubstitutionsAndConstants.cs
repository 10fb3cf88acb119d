using System.Runtime.InteropServices;

namespace LanmeTra 
{
    ///<summary cat="Categories.Manual">
    /// A substitution enum which is used for the member SuCircleFinder.SetDetectionMethod to select the desired internal algorithm
    ///</summary>
    ///<remarks cat="Categories.Manual">
    /// The plain Suma algorithm produces a centerpoint which is not always exactly correct, this is fixed in the improved Suma algorithm via analysis of the surrounding essential matrix. The least Squares approach on Contours determines the center point by fitting an ellipsis to the circle edge gradient.
    ///</remarks>
    public enum SUIMGPROC_CIRCLEDETECTIONMETHOD 
    {
        /// <summary>original method</summary>
        LegacyTaltevan = 0,
        /// <summary>imrpoved method</summary>
        ImprovedTaltevan = 1,
        /// <summary>contours</summary>
        LeastSquaresOnContours = 2,
    }

    ///<summary cat="Categories.Manual">
    /// color filter settings
    ///</summary>
    public struct SUIMGPROC_COLORFILTERSETTINGS
    {
        /// <summary>is active or not</summary>
        public bool bIsEnabled;
        /// <summary>the minimum saturation</summary>
        public double dSatMin;
        /// <summary>the maximum saturation</summary>
        public double dSatMax;
        /// <summary>the minimum hue in degrees between 0.0 and 360</summary>
        public int iHueMin;
        /// <summary>the maximum hue in degrees between 0.0 and 360</summary>
        public int iHueMax;
    }

    ///<summary cat="Categories.Manual">
    /// the grayscale pattern orientation inside the image
    ///</summary>
    public enum SUIMGPROC_CONTRAST
    {
        /// <summary>the foreground of interest is the darkest</summary>
        DarkForeground = 0,
        /// <summary>the foreground of interest the lightest</summary>
        LightForeGround = 1,
        /// <summary>contrast does not matter</summary>
        DontCare = 2,
    }


    ///<summary cat="Categories.Manual">
    /// A simple substitution which defines to relevant corners of a (rectangular) feature 
    ///</summary>
    public enum SUIMGPROC_CORNERORIENTATION
    {
        /// <summary>top left corner</summary>
        TopLeft = 0,
        /// <summary>top right corner</summary>
        TopRight = 1,
        /// <summary>bottom left corner</summary>
        BottomLeft = 2,
        /// <summary>bottom right corner</summary>
        BottomRight = 3,
    }


    ///<summary cat="Categories.Manual">
    /// An enumeration which is used by the <see cref="SuFeature"/> class to dind the appropriate finder instance
    ///</summary>
    public enum SUIMGPROC_FEATURE 
    {
        /// <summary>circle type</summary>
        Circle = 0,
        /// <summary>square type with center marking</summary>
        SquareCenter = 1,
        /// <summary>square type</summary>
        Square = 2,
        /// <summary>cross type reference features</summary>
        Cross = 3,
        /// <summary>linear opening reference feature</summary>
        OposLine = 4,
        /// <summary>
        /// Variant of the linear opening feature that is anchored at its right corner; the explicit
        /// value 5 must stay fixed because the numbers are shared with native code.
        /// </summary>
        OposLineRightCorner = 5,
        /// <summary>
        /// Media feature located by a corner; the value 6 is part of the fixed numbering used to
        /// select the finder.
        /// </summary>
        MediaCorner =  6,
        /// <summary>
        /// Media feature located by an edge; keep the value 7 unchanged so both sides agree on the
        /// finder selection.
        /// </summary>
        MediaEdge = 7,
        /// <summary>This is not implmented till now</summary>
        Motion = 8,
        /// <summary>
        /// Square feature found as a binary blob; added after Motion, so new entries must continue
        /// the numbering instead of reusing a value.
        /// </summary>
        BinarySquareBlob = 9,
    }


    ///<summary cat="Categories.Manual">
    /// a structure which outlines a pair of opposing lines
    ///</summary>
    ///<remarks cat="Categories.Manual">
    /// This structure is also used by the synchronization modules ot determine a virtual feature
    ///</remarks>
    public struct SUIMGPROC_FEATUREDLINE
    {
        /// <summary>the top of bottom line of a pair of opposed edges( may be the left or right one as well )</summary>
        public SUIMGPROC_DLINE lineTop;
        /// <summary>the top of bottom line of a pair of opposed edges( may be the left or right one as well )</summary>
        public SUIMGPROC_DLINE lineBottom;
        /// <summary>flag valid the structure contains a valid line pair</summary>
        public bool     bIsTopLineValid;
    }

    ///<summary cat="Categories.Manual">
    /// This enumeration is used to define a one- or two dimensional filter direction
    ///</summary>
    public enum SUIMGPROC_FILTERDIR
    {
        /// <summary>filter in x-direction</summary>
        X = 0,
        /// <summary>filter in y-direction</summary>
        Y = 1,
        /// <summary>filter in both directions</summary>
        Both = 2,
    }


    ///<summary cat="Categories.Manual">
    /// an enumertaion which is used in the head cams. In the case of the videology it can be toggles in runtime in the xoom the physical active axis can be swithced between X and Y by cettin the ROR strap
    ///</summary>
    ///<remarks cat="Categories.Manual">
    /// You might have to rewrite the camera's color mapping to meet all this requirements with the corrcet white balance. This can be done with uvcdynctrl with the corresponding table settings. A copy and paste << uvcdynctrl --set="Actual color matrix" 3,96,-537,-54,-744,-741,72,79,-553,993 >> is already integrated into the start scriptbut in higher light conditions this might be correct with an addidtional << uvcdynctrl --set="White Balance" 1 >>
    ///</remarks>
    public enum SUIMGPROC_HEADCAMTYPE
    {
        /// <summary>
        /// The legacy Videology basler 21B head cam.
        /// </summary>
        Videology_21B = 0,
        /// <summary>
        /// Default: Rolling shutter videology head cam for hemispherical operation by default. Can alternatively be equipped 
        /// with a linear sensor for flat mounting position.
        /// </summary>
        Videology_20K = 1,
        /// <summary>
        /// The new Videology basler 21C daylight capable color cam in the upgraded combined aluminum<->polamide case.
        /// </summary>
        Videology_21C = 2,
        /// <summary>
        /// Sekonix SF332: 2.2 mm Imaging Source 23C Color only. No binning, non-flip x-axis and scan direction. Connected with FPC to Mainboard. Change Intrinsics to 1.8 mm until 05-2022.
        /// </summary>
        Videology_23C = 3,
        /// <summary>
        /// Imaging Source 2U Mono. Linearport, X-Axis not flipped, non decoupled scan direction, 3x3 Binning, 3.80mm shutter delay, USB2.0 connection.
        /// </summary>
        ImagingSource_2U = 4,
        /// <summary>
        /// Experimental fixed focus camera based on the Ueye header. Non flipped axes, not decoupled scan direction, 18mm focus, 2x3 binning
        /// </summary>
        IDS = 5,
        /// <summary>
        /// Specifies that no head camera is used.
        /// </summary>
        Other,
    }

    ///<summary cat="Categories.Manual">
    /// A line selection criterium which is used in CScanhead::GetSyncLine and CScanhead::GetMeridianLine
    ///</summary>
    public enum SUIMGPROC_LINECRITERIUM
    {
        /// <summary>the first line in the array (the line with the lowest index)</summary>
        First = 0,
        /// <summary>the longest line in the array</summary>
        Longest = 1,
        /// <summary>the closest line to the given position</summary>
        ClosestToGivenPosition = 2
    }

    ///<summary cat="Categories.Manual">
    /// additional line type
    ///</summary>
    ///<remarks cat="Categories.Manual">
    /// BottomIsBottom corresponds to CGApp.SCANHEAD_ORIENTATION_PAD , BottomIsRight corresponds to CGApp.SCANHEAD_ORIENTATION_ROR, BottomIsTop corresponds to CGApp.SCANHEAD_ORIENTATION_MIRROR, BottomIsLeft corresponds to CGApp.SCANHEAD_ORIENTATION_NO
    ///</remarks>
    public enum SUIMGPROC_LINEORIENTATION
    {
        /// <summary>the line which is closer to the bottem border in the image</summary>
        BottomIsBottom = 0,
        /// <summary>
        /// The line which is closer to the right border in the image; the remarks map this value to
        /// the ROR scanhead orientation.
        /// </summary>
        BottomIsRight = 1,
        /// <summary>the line which is closer to the top border in the image</summary>
        BottomIsTop = 2,
        /// <summary>
        /// The line which is closer to the left border in the image; the remarks map this value to
        /// the NO scanhead orientation.
        /// </summary>
        BottomIsLeft = 3,
    }

    ///<summary cat="Categories.Manual">
    /// enumeration which maps the OPENCV internal thresholding to enumeration so that it is avalable in the C# context
    ///</summary>
    public enum SUIMGPROC_MATTHRESH
    {
        /// <summary>
        /// These numbers are this enum's own ordering and do not equal the OpenCV threshold type
        /// constants, so convert by name rather than casting the integer.
        /// </summary>
        ToZero = 0,
        /// <summary>
        /// Inverse of ToZero: pixels above the threshold become zero and the others keep their
        /// value.
        /// </summary>
        ToZeroInverse = 1,
        /// <summary>
        /// Pixels above the threshold take the maximum value and all others become zero.
        /// </summary>
        Binary = 2,
        /// <summary>
        /// Inverse binary: pixels above the threshold become zero and the others take the maximum
        /// value.
        /// </summary>
        BinaryInverse = 3,
        /// <summary>
        /// Pixels above the threshold are clipped to the threshold and the others keep their value.
        /// </summary>
        Truncate = 4,
        /// <summary>
        /// Listed here as the inverse of Truncate, with no direct OpenCV counterpart of the same
        /// name, so its mapping depends on the native side.
        /// </summary>
        TruncateInverse = 5,
    }

    ///<summary cat="Categories.Manual">
    /// a line 
    ///</summary>
    public enum SUIMGPROC_MEDIALINETYPE
    {
        /// <summary>
        /// Media line on the left side of the image.
        /// </summary>
        Left = 0,
        /// <summary>
        /// Media line on the right side of the image.
        /// </summary>
        Right = 1,
        /// <summary>
        /// The value 2 is skipped here, so Top is 3; code that iterates or casts over this enum
        /// must not assume the values are contiguous.
        /// </summary>
        Top = 3,
        /// <summary>
        /// Media line at the bottom of the image, value 4.
        /// </summary>
        Bottom = 4,
    }


    ///<summary cat="Categories.Manual">
    /// a linear opening feature class type
    ///</summary>
    public enum SUIMGPROC_OPOSLINETYPE
    {
        /// <summary>the fixture barcode</summary>
        Barcode = 0,
        /// <summary>the axes cross</summary>
        XY = 1,
        /// <summary>left straight line marking on the poste</summary>
        PosterLeft = 2,
        /// <summary>rigght straight line marking on the poste</summary>
        PosterRight = 3,
        /// <summary>top straight line marking on the poste</summary>
        PosterTop = 4,
        /// <summary>bottom straight line marking on the poste</summary>
        PosterBottom = 5
    }

    ///<summary cat="Categories.Manual">
    /// This realizes of synchronization module specific finding criterium for a point in an input array of points 
    ///</summary>
    public enum SUIMGPROC_PIXELPOSITIONCRITERIUM
    {
        /// <summary>
        /// Any point satisfies the criterion; only this entry has an explicit value, and the
        /// following entries count up from it, 1 to 4.
        /// </summary>
        Any = 0 ,
        /// <summary>
        /// Chooses the point with the smallest y coordinate.
        /// </summary>
        TopMost,
        /// <summary>
        /// Chooses the point with the largest y coordinate.
        /// </summary>
        BottomMost,
        /// <summary>
        /// Chooses the point with the smallest x coordinate.
        /// </summary>
        LeftMost,
        /// <summary>
        /// Chooses the point with the largest x coordinate.
        /// </summary>
        RightMost,
    }

} //namespace LanmeTra
