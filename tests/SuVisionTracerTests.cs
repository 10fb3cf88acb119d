/*
 * Draws 8-bit images with one dark square on white and checks what SuVisionTracer returns. A seed
 * inside the square gives one four-corner outline, and a seed beyond the image gives null plus a
 * nonzero error code.
 */
using SuVisionTraceLib;
using Xunit;

public class SuVisionTracerTests
{
    /// <summary>
    /// Row-major, 255 everywhere except a size-by-size block of 0 at (x0, y0). The square must fit,
    /// because no bounds are checked.
    /// </summary>
    private static byte[] DrawDarkSquare(int width, int height, int x0, int y0, int size)
    {
        var image = new byte[width * height];
        for (int i = 0; i < image.Length; i++) image[i] = 255;
        for (int y = y0; y < y0 + size; y++)
            for (int x = x0; x < x0 + size; x++) image[y * width + x] = 0;
        return image;
    }

    [Fact]
    public void TracesTheOutlineOfTheShapeHoldingTheSeed()
    {
        using var tracer = new SuVisionTracer();
        tracer.SetImage(DrawDarkSquare(40, 30, 10, 5, 12), 40, 30);
        tracer.SetMargins(2, 2, 2, 2);
        tracer.SetMarginCols(true, true, true, true);
        // Starting at -1 shows that the 0 asserted later was written by Trace.
        int error = -1;
        using SuVectorShapeCollection shapes = tracer.Trace(15, 10, 128, false, 2, ref error);

        Assert.Equal(0, error);
        Assert.Equal(1, shapes.GetVectorShapeCount());
        SuVectorShape outline = shapes.GetVectorShape(0);
        Assert.Equal(4, outline.GetPointCount());
        int minX = int.MaxValue, maxX = int.MinValue, minY = int.MaxValue, maxY = int.MinValue;
        for (int i = 0; i < outline.GetPointCount(); i++)
        {
            SuIntPoint p = outline.GetPoint(i);
            minX = System.Math.Min(minX, p.x); maxX = System.Math.Max(maxX, p.x);
            minY = System.Math.Min(minY, p.y); maxY = System.Math.Max(maxY, p.y);
        }
        // The square covers columns 10 to 10 + 12 - 1 = 21 and rows 5 to 16, and the seed (15, 10)
        // lies inside it.
        Assert.Equal((10, 21, 5, 16), (minX, maxX, minY, maxY));
    }

    [Fact]
    public void SeedOutsideTheImageGivesNoShapesAndAnError()
    {
        using var tracer = new SuVisionTracer();
        tracer.SetImage(DrawDarkSquare(20, 20, 5, 5, 5), 20, 20);
        // Starting at 0 shows that the nonzero error was written by Trace.
        int error = 0;
        // x = 25 is past the 20-pixel width.
        Assert.Null(tracer.Trace(25, 3, 128, false, 2, ref error));
        Assert.NotEqual(0, error);
    }
}
