/*
 * Tests SuCannyDetector's searches for circle, square and cross marks, and for media corners,
 * edges and paired lines, on synthetic 80 by 60 images. Draw turns a predicate into an 8-bit
 * buffer of light and dark pixels and copies it into a SuByteMatrix. Each test wraps that image in
 * a detector and calls Detect methods, which fill a result struct passed by ref and return whether
 * they found a match. Positions are compared with Near within about a pixel. Each success is
 * paired with a call whose changed size, contrast, orientation or shape must fail.
 */
using System;
using LanmeTra;
using Xunit;
using static Approx;

public class CannyDetectorTests
{
    private const int W = 80, H = 60;

    // A light image (200) with what 'dark' marks dark (30), handed over with 4-byte rows.
    private static SuByteMatrix Draw(Func<int, int, bool> dark)
    {
        // Rounds the row length up to a multiple of 4. With W = 80 it stays 80, while W = 81 would
        // give 84, leaving 3 padding bytes per row.
        int stride = (W + 3) & ~3;
        var buffer = new byte[stride * H];
        for (int y = 0; y < H; y++)
            for (int x = 0; x < W; x++)
                buffer[y * stride + x] = dark(x, y) ? (byte)30 : (byte)200;
        var mat = new SuByteMatrix(W, H, true);
        mat.CopyDataFrom8bitPixelBuffer(buffer);
        return mat;
    }

    [Fact]
    public void CircleMarkIsFoundWithItsCentreAndSize()
    {
        using SuByteMatrix image = Draw((x, y) => (x - 40) * (x - 40) + (y - 25) * (y - 25) <= 100);
        // Debug, processing and analysis matrices may be null, since this test only reads the
        // returned mark.
        using var detector = new SuCannyDetector(image, null, null, null, SUIMGPROC_CIRCLEDETECTIONMETHOD.ImprovedTaltevan);
        var mark = new SUIMGPROC_FEATUREMARK();
        // The disc of radius 10 spans x 30 to 50, which is 21 pixels. That matches the size 21
        // passed here and the width expected below.
        Assert.True(detector.DetectCircle(128, 21, 10, ref mark));
        Near(40, mark.pntMarkCenter.dX, 0.5);
        Near(25, mark.pntMarkCenter.dY, 0.5);
        Near(21, mark.markWidth, 1);
        // Asking for a size of 40 finds nothing.
        Assert.False(detector.DetectCircle(128, 40, 10, ref mark));
    }

    [Fact]
    public void SquareMarkIsFoundAndOutOfToleranceIsNot()
    {
        using SuByteMatrix image = Draw((x, y) => x >= 20 && x < 36 && y >= 10 && y < 26);
        // These three matrices are handed to the detector so the test can read what it writes into
        // them.
        using var debug = new SuByteMatrix(W, H, true);
        using var proc = new SuMatrix(W, H, true);
        using var analyze = new SuMatrix(W, H, true);
        using var detector = new SuCannyDetector(image, debug, proc, analyze, SUIMGPROC_CIRCLEDETECTIONMETHOD.LegacyTaltevan);
        var mark = new SUIMGPROC_FEATUREMARK();
        // The square covers x 20 to 35 and y 10 to 25, 16 pixels each way, so its centre is (27.5,
        // 17.5).
        Assert.True(detector.DetectSquare(16, 10, ref mark));
        Near(27.5, mark.pntMarkCenter.dX, 1);
        Near(17.5, mark.pntMarkCenter.dY, 1);
        Near(16, mark.markWidth, 1);
        // The analysis matrix holds 1 at (25, 15), a pixel inside the square.
        Assert.Equal(1, analyze.Get(25, 15));
        // The debug matrix has 255 at the rounded centre of the found mark.
        Assert.Equal(255, debug.Get((int)Math.Round(mark.pntMarkCenter.dX), (int)Math.Round(mark.pntMarkCenter.dY)));
        // A size of 30 is outside the tolerance for the 16-pixel square.
        Assert.False(detector.DetectSquare(30, 10, ref mark));
        // The circle search does not accept the square.
        Assert.False(detector.DetectCircle(128, 16, 20, ref mark));

        // DetectSquare2 takes no size and measures the width itself.
        Assert.True(detector.DetectSquare2(2, ref mark));
        Near(16, mark.markWidth, 1);
        using SuByteMatrix oblong = Draw((x, y) => x >= 20 && x < 44 && y >= 10 && y < 26);
        using var oblongDetector = new SuCannyDetector(oblong, null, null, null, SUIMGPROC_CIRCLEDETECTIONMETHOD.LegacyTaltevan);
        // A 24 by 16 oblong is rejected because its sides differ.
        Assert.False(oblongDetector.DetectSquare2(2, ref mark));
    }

    [Fact]
    public void CrossMarkIsFoundWithItsLines()
    {
        using SuByteMatrix image = Draw((x, y) => (x >= 20 && x < 41 && y >= 28 && y < 33) || (x >= 28 && x < 33 && y >= 20 && y < 41));
        using var detector = new SuCannyDetector(image, null, null, null, SUIMGPROC_CIRCLEDETECTIONMETHOD.LegacyTaltevan);
        var cross = new SUIMGPROC_FEATURECROSSMARK();
        // Both bars are 21 long and 5 thick and cross at (30, 30). The first two arguments match
        // those sizes.
        Assert.True(detector.DetectCross(21, 5, 10, 30, ref cross));
        Near(30, cross.pntMarkCenter.dX, 0.5);
        Near(30, cross.pntMarkCenter.dY, 0.5);
        Assert.Equal(21, cross.iMarkWidth);
        // The horizontal line runs along the centre row y = 30 from x = 20. The vertical line ends
        // at y = 40, the vertical bar's last row.
        Near(30, cross.lineHor.pnt1.dY, 0.5);
        Near(20, cross.lineHor.pnt1.dX, 1);
        Near(40, cross.lineVer.pnt2.dY, 1);
        // Changing the second and fourth arguments makes the same search fail.
        Assert.False(detector.DetectCross(21, 10, 10, 20, ref cross));
        // DetectCross2 accepts the 21-pixel size and rejects 30.
        Assert.True(detector.DetectCross2(21, 10, 3, 7, ref cross));
        Assert.False(detector.DetectCross2(30, 10, 3, 7, ref cross));
        var mark = new SUIMGPROC_FEATUREMARK();
        // The cross is not accepted as a square.
        Assert.False(detector.DetectSquare(21, 10, ref mark));
    }

    [Fact]
    public void MediaEdgeCornerAndOppositeLines()
    {
        // Dark media from (30, 20) to the right and bottom image borders, on a light background.
        using SuByteMatrix media = Draw((x, y) => x >= 30 && y >= 20);
        using var detector = new SuCannyDetector(media, null, null, null, SUIMGPROC_CIRCLEDETECTIONMETHOD.LegacyTaltevan);
        var corner = new SUIMGPROC_DPOINT();
        // The top-left corner is exactly the first dark pixel, (30, 20).
        Assert.True(detector.DetectMediaCorner(SUIMGPROC_CONTRAST.DarkForeground, 20, SUIMGPROC_CORNERORIENTATION.TopLeft, new SUIMGPROC_DPOINT(0, 0), ref corner));
        Assert.Equal(new SUIMGPROC_DPOINT(30, 20), corner);
        // No bottom-right corner exists because the dark region runs to the image borders.
        Assert.False(detector.DetectMediaCorner(SUIMGPROC_CONTRAST.DarkForeground, 20, SUIMGPROC_CORNERORIENTATION.BottomRight, new SUIMGPROC_DPOINT(0, 0), ref corner));
        // Raising the second argument from 20 to 50 makes the same search fail.
        Assert.False(detector.DetectMediaCorner(SUIMGPROC_CONTRAST.DarkForeground, 50, SUIMGPROC_CORNERORIENTATION.TopLeft, new SUIMGPROC_DPOINT(0, 0), ref corner));

        // Seen with its bottom at the bottom, the media's top edge has the light side above it.
        var edge = new SUIMGPROC_FEATUREDLINE();
        Assert.True(detector.DetectMediaEdge(SUIMGPROC_CONTRAST.LightForeGround, 30, SUIMGPROC_MEDIALINETYPE.Top, SUIMGPROC_LINECRITERIUM.Longest,
            SUIMGPROC_LINEORIENTATION.BottomIsBottom, new SUIMGPROC_DPOINT(0, 0), ref edge));
        // The top edge lies on y = 20 and is at least 40 long, since the dark region is 50 pixels
        // wide.
        Near(20, edge.lineBottom.pnt1.dY, 1);
        Near(20, edge.lineBottom.pnt2.dY, 1);
        Assert.True(edge.lineBottom.pnt2.dX - edge.lineBottom.pnt1.dX >= 40);
        // A single media edge fills only the bottom line, and the top line stays marked invalid.
        Assert.False(edge.bIsTopLineValid);
        // Seen with its bottom to the right, the left edge of the media is the line.
        Assert.True(detector.DetectMediaEdge(SUIMGPROC_CONTRAST.LightForeGround, 25, SUIMGPROC_MEDIALINETYPE.Left, SUIMGPROC_LINECRITERIUM.First,
            SUIMGPROC_LINEORIENTATION.BottomIsRight, new SUIMGPROC_DPOINT(0, 0), ref edge));
        // The line is vertical along x = 30.
        Near(30, edge.lineBottom.pnt1.dX, 1);
        Near(30, edge.lineBottom.pnt2.dX, 1);
        // The same search with DarkForeground finds nothing, so the contrast argument decides
        // which side must be light.
        Assert.False(detector.DetectMediaEdge(SUIMGPROC_CONTRAST.DarkForeground, 30, SUIMGPROC_MEDIALINETYPE.Top, SUIMGPROC_LINECRITERIUM.Longest,
            SUIMGPROC_LINEORIENTATION.BottomIsBottom, new SUIMGPROC_DPOINT(0, 0), ref edge));

        // Dark bands 6 and 4 pixels thick, from x = 10 to x = 59.
        using SuByteMatrix bands = Draw((x, y) => x >= 10 && x < 60 && ((y >= 15 && y < 21) || (y >= 40 && y < 44)));
        using var bandDetector = new SuCannyDetector(bands, null, null, null, SUIMGPROC_CIRCLEDETECTIONMETHOD.LegacyTaltevan);
        // Passed in as DontCare, and the call writes back the contrast it found.
        var contrast = SUIMGPROC_CONTRAST.DontCare;
        // With the First criterium the upper band is chosen, giving a top line at y = 15 and a
        // bottom line at y = 20, dark on light.
        Assert.True(bandDetector.DetectOposLine(SUIMGPROC_CONTRAST.DontCare, false, 4, 8, 30, 30, SUIMGPROC_OPOSLINETYPE.XY,
            SUIMGPROC_LINECRITERIUM.First, SUIMGPROC_LINEORIENTATION.BottomIsBottom, new SUIMGPROC_DPOINT(0, 0), ref edge, ref contrast));
        Assert.True(edge.bIsTopLineValid);
        Near(15, edge.lineTop.pnt1.dY, 1);
        Near(20, edge.lineBottom.pnt1.dY, 1);
        Assert.Equal(SUIMGPROC_CONTRAST.DarkForeground, contrast);
        // Asking for a light band finds none, since both bands are dark.
        Assert.False(bandDetector.DetectOposLine(SUIMGPROC_CONTRAST.LightForeGround, false, 4, 8, 30, 30, SUIMGPROC_OPOSLINETYPE.XY,
            SUIMGPROC_LINECRITERIUM.First, SUIMGPROC_LINEORIENTATION.BottomIsBottom, new SUIMGPROC_DPOINT(0, 0), ref edge, ref contrast));

        var bandCorner = new SUIMGPROC_DPOINT();
        // Starting from (60, 45) with the flag true, the corner is the lower band's bottom right,
        // near (59, 43).
        Assert.True(bandDetector.DetectOposLineRightCorner(SUIMGPROC_CONTRAST.DarkForeground, 30, SUIMGPROC_LINEORIENTATION.BottomIsBottom, 2,
            true, new SUIMGPROC_DPOINT(60, 45), ref bandCorner));
        Near(59, bandCorner.dX, 1);
        Near(43, bandCorner.dY, 1);
        // With the flag false, the corner found lies near y = 20, the upper band's last row.
        Assert.True(bandDetector.DetectOposLineRightCorner(SUIMGPROC_CONTRAST.DarkForeground, 30, SUIMGPROC_LINEORIENTATION.BottomIsBottom, 2,
            false, new SUIMGPROC_DPOINT(60, 45), ref bandCorner));
        Near(20, bandCorner.dY, 1);
    }
}
