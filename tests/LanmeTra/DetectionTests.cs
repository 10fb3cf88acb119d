/*
 * Tests SuMatrix image filters, BMP output, the square-blob and motion detectors, the frame
 * grabber, and conversions between the image-processing value types and geometry and camera enums.
 * SquareImage and VerticalStep build small synthetic matrices that the tests filter, search or
 * write out. The filters tested here replace the matrix's own values with their result, while
 * extra matrices passed in receive direction and gradient components. The BMP test decodes the
 * written files with StbImageSharp to check pixel values. The grabber test checks that frames
 * reach its callback only between Start and Stop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using ElriNia;
using LanmeTra;
using StbImageSharp;
using Xunit;

public class DetectionTests
{
    // A width x height image of 'background' with a size x size square of 'square' from (x0, y0).
    internal static SuMatrix SquareImage(int background, int square, int x0, int y0, int size, int width = 12, int height = 12)
    {
        // Every pixel is written, so the result doesn't depend on the matrix's initial values. A
        // square that runs past the edge is clipped.
        var mat = new SuMatrix(width, height, true);
        for (int y = 0; y < height; y++)
            for (int x = 0; x < width; x++)
                mat.Set(x >= x0 && x < x0 + size && y >= y0 && y < y0 + size ? square : background, x, y);
        return mat;
    }

    /// <summary>
    /// Only columns from stepAt onward are set, to 200. The tests read the left part as 0.
    /// </summary>
    private static SuMatrix VerticalStep(int width = 12, int height = 8, int stepAt = 6)
    {
        var mat = new SuMatrix(width, height, true);
        for (int y = 0; y < height; y++)
            for (int x = stepAt; x < width; x++)
                mat.Set(200, x, y);
        return mat;
    }

    [Fact]
    public void GradientGivesMagnitudeDirectionAndComponents()
    {
        using SuMatrix mat = VerticalStep();
        using var dir = new SuMatrix(12, 8, true);
        using var gx = new SuMatrix(12, 8, true);
        using var gy = new SuMatrix(12, 8, true);
        mat.FilterGradient(1, SUIMGPROC_FILTERDIR.Both, dir, gx, gy);
        // At x = 5, the last dark column, gx is 800, four times the 200 step. gy and the direction
        // are 0 for a purely horizontal change.
        Assert.Equal(800, gx.Get(5, 4));
        Assert.Equal(0, gy.Get(5, 4));
        Assert.Equal(0, dir.Get(5, 4));
        // The input matrix now holds the magnitude: 800 at the step and 0 in the flat area at x =
        // 1.
        Assert.Equal(800, mat.Get(5, 4));
        Assert.Equal(0, mat.Get(1, 4));

        using SuMatrix onlyY = VerticalStep();
        // With only the Y direction, a step that changes along X gives magnitude 0.
        onlyY.FilterGradient(1, SUIMGPROC_FILTERDIR.Y, dir, gx, gy);
        Assert.Equal(0, onlyY.Get(5, 4));
    }

    [Fact]
    public void NonMaximumSuppressionAndHysteresis()
    {
        // A symmetric ridge peaking at x = 3, written into both rows.
        int[] ridge = { 0, 10, 50, 80, 50, 10, 0 };
        using var byDirection = new SuMatrix(7, 2, true);
        using var dir = new SuMatrix(7, 2, true);
        for (int x = 0; x < 7; x++) { byDirection.Set(ridge[x], x, 0); byDirection.Set(ridge[x], x, 1); }
        // Copied before suppression, so the Y-direction and gradient-direction checks start from
        // the same ridge.
        using var byGradient = new SuMatrix(byDirection);
        // Along X only the peak 80 survives, and its neighbours 50 and 10 are cleared.
        byDirection.FilterNonMaxSuppr(SUIMGPROC_FILTERDIR.X);
        Assert.Equal(new[] { 0, 0, 0, 80, 0, 0, 0 }, new[] { byDirection.Get(0, 0), byDirection.Get(1, 0), byDirection.Get(2, 0), byDirection.Get(3, 0), byDirection.Get(4, 0), byDirection.Get(5, 0), byDirection.Get(6, 0) });
        using var alongY = new SuMatrix(byGradient);
        // Along Y the two rows are equal, so no pixel is a strict maximum and even the peak at (3,
        // 1) is cleared.
        alongY.FilterNonMaxSuppr(SUIMGPROC_FILTERDIR.Y);
        Assert.Equal(0, alongY.Get(3, 1));
        byGradient.FilterNonMaxSupprGradient(dir); // direction 0 degrees: across X
        // dir was never written, so every direction is 0 and suppression runs across X, as in the
        // first call.
        Assert.Equal((80, 0), (byGradient.Get(3, 0), byGradient.Get(2, 0)));

        // 50 is kept when it touches a strong pixel (>= 70), the lone 50 is not.
        using var hysteresis = new SuMatrix(7, 1, true);
        // With low 40 and high 70, the 50s at x = 0 and 2 touch the 80 and stay. The 50 at x = 4
        // sits between zeros and is dropped, and 20 is below the low bound.
        int[] values = { 50, 80, 50, 0, 50, 0, 20 };
        for (int x = 0; x < 7; x++) hysteresis.Set(values[x], x, 0);
        hysteresis.FilterHysteresisThreshold(40, 70);
        Assert.Equal(new[] { 1, 1, 1, 0, 0, 0, 0 }, new[] { hysteresis.Get(0, 0), hysteresis.Get(1, 0), hysteresis.Get(2, 0), hysteresis.Get(3, 0), hysteresis.Get(4, 0), hysteresis.Get(5, 0), hysteresis.Get(6, 0) });
    }

    [Fact]
    public void CannyMarksTheEdgeOfAStep()
    {
        using SuMatrix mat = VerticalStep(16, 8, 8);
        using var dir = new SuMatrix(16, 8, true);
        using var gx = new SuMatrix(16, 8, true);
        using var gy = new SuMatrix(16, 8, true);
        // Light to the right of x = 8 on a 16 by 8 image, with a high threshold of 200.
        var settings = new SUIMGPROC_CANNYFILTERSETTINGS { dGaussBlurSigma = 0.8, iEdgeDetRadius = 1, iMedianRadius = 1, iThresholdHigh = 200, iTruncate = 0 };
        // The matrix is replaced by a binary edge map.
        mat.FilterCanny(settings, dir, gx, gy);
        int edgeColumns = 0;
        for (int x = 0; x < 16; x++)
            if (mat.Get(x, 4) == 1) { edgeColumns++; Assert.InRange(x, 7, 8); }
        // Exactly one column of row 4 is marked, at 7 or 8 beside the step.
        Assert.Equal(1, edgeColumns);
        // Dark on the left and light on the right gives a positive X gradient.
        Assert.True(gx.Get(7, 4) > 0);
        Assert.Equal(0, mat.Get(2, 4));
    }

    [Fact]
    public void WritesGreyAndDirectionColouredBmpFiles()
    {
        // GUID names keep repeated or parallel runs from sharing a file.
        string grey = Path.Combine(Path.GetTempPath(), $"lanmetra-grey-{Guid.NewGuid()}.bmp");
        string coloured = Path.Combine(Path.GetTempPath(), $"lanmetra-dir-{Guid.NewGuid()}.bmp");
        try
        {
            using SuMatrix mat = SquareImage(0, 255, 2, 3, 4, 10, 7);
            mat.WriteToBmpFile(grey);
            ImageResult image = ImageResult.FromMemory(File.ReadAllBytes(grey), ColorComponents.Grey);
            Assert.Equal((10, 7), (image.Width, image.Height));
            // Decoded grey data is one byte per pixel, row after row, so index 3 * 10 + 2 is pixel
            // (2, 3), the square's top-left corner.
            Assert.Equal(255, image.Data[3 * 10 + 2]);
            Assert.Equal(0, image.Data[0]);

            using var dir = new SuMatrix(10, 7, true);
            for (int y = 0; y < 7; y++) for (int x = 0; x < 10; x++) dir.Set(120, x, y);
            // With a direction matrix the file is written in colour, and a white pixel with
            // direction 120 is expected as pure green.
            mat.WriteToBmpFile(coloured, dir);
            ImageResult rgb = ImageResult.FromMemory(File.ReadAllBytes(coloured), ColorComponents.RedGreenBlue);
            // Three bytes per pixel: (3 * 10 + 2) * 3 = 96.
            int at = (3 * 10 + 2) * 3;
            Assert.Equal((0, 255, 0), (rgb.Data[at], rgb.Data[at + 1], rgb.Data[at + 2]));
        }
        finally
        {
            // File.Delete doesn't throw for a missing path, so cleanup works even when a write
            // failed.
            File.Delete(grey);
            File.Delete(coloured);
        }
    }

    [Fact]
    public void SquareBlobDetection()
    {
        using SuMatrix image = SquareImage(0, 255, 6, 2, 4);
        // A 10 by 2 bar on rows 8 and 9, which must not be taken for a square.
        for (int y = 8; y < 10; y++) for (int x = 0; x < 10; x++) image.Set(255, x, y); // a bar, not a square
        using var detector = new SuBinarySquareBlobDetector(image, 128);
        var position = new SUIMGPROC_DPOINT();
        Assert.True(detector.Detect(SUIMGPROC_PIXELPOSITIONCRITERIUM.Any, true, ref position));
        // The 4 by 4 square from (6, 2) covers x 6 to 9 and y 2 to 5, so its centre is (7.5, 3.5).
        Assert.Equal(new SUIMGPROC_DPOINT(7.5, 3.5), position);
        // The same image with the second argument false gives no detection.
        Assert.False(detector.Detect(SUIMGPROC_PIXELPOSITIONCRITERIUM.Any, false, ref position));
    }

    [Fact]
    public void MotionInsideTheMaskIsReportedByCriterium()
    {
        using var frame = new SuMatrix(10, 10, true);
        using SuMatrix mask = SquareImage(0, 1, 0, 0, 5, 10, 10);
        using var detector = new SuMotionDetector(frame, mask, 0);
        var position = new SUIMGPROC_DPOINT();
        // The first call has no earlier frame to compare with, so it reports nothing.
        Assert.False(detector.DetectMotion(20, SUIMGPROC_PIXELPOSITIONCRITERIUM.Any, ref position)); // first frame
        frame.Set(100, 8, 8); // outside the mask
        // A change at (8, 8) lies outside the mask and is ignored.
        Assert.False(detector.DetectMotion(20, SUIMGPROC_PIXELPOSITIONCRITERIUM.Any, ref position));
        frame.Set(100, 1, 3);
        frame.Set(100, 3, 1);
        // Two pixels changed inside the mask, and TopMost picks (3, 1) over (1, 3) by its smaller
        // y.
        Assert.True(detector.DetectMotion(20, SUIMGPROC_PIXELPOSITIONCRITERIUM.TopMost, ref position));
        Assert.Equal(new SUIMGPROC_DPOINT(3, 1), position);
        // The frame still differs from the first frame but not from the previous call's frame, so
        // each call compares against the frame seen last.
        Assert.False(detector.DetectMotion(20, SUIMGPROC_PIXELPOSITIONCRITERIUM.Any, ref position)); // nothing changed since
    }

    [Fact]
    public void CameraStandInDeliversFramesUntilStopped()
    {
        using var capture = new SuMatrix(32, 24, true);
        using var grabber = new SuVideologyDirectShowGrabber(capture);
        Assert.True(grabber.IsValid());
        Assert.Equal((32, 24), (grabber.GetCaptureWidth(), grabber.GetCaptureHeight()));
        int frames = 0;
        IntPtr seenMatrix = IntPtr.Zero;
        using var received = new SemaphoreSlim(0);
        // Creating the handler in a local function leaves the grabber as its only holder once this
        // returns, which the weak reference then checks.
        WeakReference Listen()
        {
            FrameCapturedEventHandler handler = (mat, bgr, time) => { seenMatrix = mat; Interlocked.Increment(ref frames); received.Release(); };
            grabber.SetOnFrameCaptureCB(handler);
            return new WeakReference(handler);
        }
        WeakReference handler = Listen();
        // A full collection here would free the handler if nothing but the test had referred to
        // it.
        GC.Collect();
        GC.WaitForPendingFinalizers();
        Assert.True(handler.IsAlive); // the grabber alone keeps it for the native callback
        Assert.True(grabber.Start());
        // Waits for two frames, up to 5 seconds each.
        Assert.True(received.Wait(5000) && received.Wait(5000));
        grabber.Stop();
        // frames is updated on the callback's thread, so it is read with Volatile.
        int stoppedAt = Volatile.Read(ref frames);
        Thread.Sleep(100);
        // No further frame arrives in the 100 ms after Stop.
        Assert.Equal(stoppedAt, Volatile.Read(ref frames));
        // The callback's first argument is the native handle of the capture matrix.
        Assert.Equal(capture.Impl, seenMatrix);
        Assert.True(capture.GetUpper() > 0);
        // Disposed early so the invalid state can be checked. The using declaration disposes it
        // again at the end.
        grabber.Dispose();
        Assert.False(grabber.IsValid());
        Assert.Equal(0, grabber.GetCaptureWidth());
    }

    [Fact]
    public void ValueTypesCompareAndConvert()
    {
        var a = new SUIMGPROC_DPOINT(1.5, 2);
        // Points compare by value, including one built from a StPoint.
        Assert.True(a == new SUIMGPROC_DPOINT(new StPoint(1.5, 2)));
        Assert.True(a != new SUIMGPROC_DPOINT(1.5, 2.5));
        Assert.Equal(new StPoint(1.5, 2), a.ToGeometryPoint());
        var line = new SUIMGPROC_DLINE { pnt1 = a, pnt2 = new SUIMGPROC_DPOINT(4.5, 6) };
        // The line from (1.5, 2) to (4.5, 6) has sides 3 and 4, so its length is 5.
        Assert.Equal(5.0, line.ToStLine().Length);
        Assert.Equal(new StPoint(1.5, 2), line.ToStLine().PntFirst);
        var mark = new SUIMGPROC_FEATUREMARK(a, 3);
        // Copy constructors give equal marks, while a different width or line breaks equality.
        Assert.True(mark == new SUIMGPROC_FEATUREMARK(mark));
        Assert.True(mark != new SUIMGPROC_FEATUREMARK(a, 4));
        var cross = new SUIMGPROC_FEATURECROSSMARK(a, 3, line, line);
        Assert.True(cross == new SUIMGPROC_FEATURECROSSMARK(cross));
        Assert.True(cross != new SUIMGPROC_FEATURECROSSMARK(a, 3, line, new SUIMGPROC_DLINE()));

        // Relative positions map to the matching orientation or criterium, for example Left to
        // BottomIsLeft and Top to TopMost.
        Assert.Equal(SUIMGPROC_LINEORIENTATION.BottomIsLeft, SuCameraCtrlEnumsExtensions.AsOposLineOrientation(SuRelativePosition.Left));
        Assert.Equal(SUIMGPROC_CORNERORIENTATION.BottomRight, SuCameraCtrlEnumsExtensions.AsCornerOrientation(SuRelativeCornerPosition.BottomRight));
        Assert.Equal(SUIMGPROC_PIXELPOSITIONCRITERIUM.TopMost, SuCameraCtrlEnumsExtensions.AsMotionCriterium(SuRelativePosition.Top));
        // Every SuRelativePosition survives a round trip through the media line type.
        foreach (SuRelativePosition side in Enum.GetValues<SuRelativePosition>())
            Assert.Equal(side, side.ToMediaLineType().ToRelativePosition());
    }
}
