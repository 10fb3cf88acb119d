/*
 * Exercises the integer matrix SuMatrix and the byte matrix SuByteMatrix: construction, element
 * access, behaviour after Dispose, copies between matrices and 8-bit pixel buffers, smoothing
 * filters and thresholds. FromRows builds an integer matrix from row arrays and Row reads one row
 * back, so most assertions compare whole rows. Each test owns its matrices through using
 * declarations.
 */
using System;
using System.IO;
using System.Threading;
using ElriNia;
using LanmeTra;
using StbImageSharp;
using Xunit;

public class MatrixTests
{
    /// <summary>
    /// Width comes from the first row's length and height from the number of rows. An empty
    /// argument list throws on rows[0]. Set takes the value first, then x and y.
    /// </summary>
    private static SuMatrix FromRows(params int[][] rows)
    {
        var mat = new SuMatrix(rows[0].Length, rows.Length, true);
        for (int y = 0; y < rows.Length; y++)
            for (int x = 0; x < rows[y].Length; x++)
                mat.Set(rows[y][x], x, y);
        return mat;
    }

    /// <summary>
    /// Reads row y from left to right with Get(x, y), taking the row length from GetWidth.
    /// </summary>
    private static int[] Row(SuMatrix mat, int y)
    {
        var row = new int[mat.GetWidth()];
        for (int x = 0; x < row.Length; x++) row[x] = mat.Get(x, y);
        return row;
    }

    [Fact]
    public void CreateSetIncrementReadAndClear()
    {
        using var mat = new SuMatrix(4, 3, true);
        // The data count is width times height, 4 * 3 = 12.
        Assert.Equal((4, 3, 12), (mat.Width, mat.Height, mat.GetDataCnt()));
        Assert.Equal((4, 3), (mat.GetWidth(), mat.GetHeight()));
        mat.Set(10, 2, 1);
        mat.Inc(5, 2, 1);
        mat.Set(-3, 0, 2);
        Assert.Equal(15, mat.Get(2, 1));
        // The single-index Get is row-major, so (2, 1) in a 4-wide matrix is index 1 * 4 + 2 = 6.
        Assert.Equal(15, mat.Get(1 * 4 + 2));
        // The lower and upper bounds are the smallest and largest stored values, -3 and 15.
        Assert.Equal((-3, 15), (mat.GetLower(), mat.GetUpper()));
        // GetMaxValue returns the largest value and gives its coordinates through the out
        // parameters.
        Assert.Equal(15, mat.GetMaxValue(out int x, out int y));
        Assert.Equal((2, 1), (x, y));
        // Clear zeroes the values but keeps the size, as the data count below shows.
        mat.Clear();
        Assert.Equal(0, mat.Get(2, 1));
        Assert.Equal(12, mat.GetDataCnt());

        // After Dispose, GetWidth reports 0 while the Width property keeps 4, Set has no effect
        // and Get returns 0. The using declaration disposes the matrix a second time.
        mat.Dispose();
        Assert.Equal(0, mat.GetWidth());
        Assert.Equal(4, mat.Width);
        mat.Set(1, 0, 0);
        Assert.Equal(0, mat.Get(0, 0));
    }

    [Fact]
    public void CopiesBetweenMatricesAndBuffers()
    {
        using SuMatrix source = FromRows(new[] { 1, 2, 3 }, new[] { 4, 5, 6 }, new[] { 7, 8, 9 });
        using var copy = new SuMatrix(source);
        Assert.Equal(new[] { 4, 5, 6 }, Row(copy, 1));
        using var whole = new SuMatrix(3, 3, true);
        Assert.True(whole.CopyDataFrom(source));
        // CopyDataFrom needs equal dimensions, so a 2x2 target cannot take a 3x3 source.
        Assert.False(new SuMatrix(2, 2, true).CopyDataFrom(source));

        using var part = new SuMatrix(2, 2, true);
        // The window at offset (1, 1), sized like the 2x2 target, covers source rows 1-2 and
        // columns 1-2, so its row 1 is 8, 9.
        Assert.True(part.CopyDataFrom_Partial(source, 1, 1));
        Assert.Equal(new[] { 8, 9 }, Row(part, 1));
        // Offset (2, 2) would reach column 3 and row 3, so the copy fails unless intersectionOnly
        // limits it to the overlap. Only 9 lands at (0, 0), and the zero beside it remains from
        // Clear.
        Assert.False(part.CopyDataFrom_Partial(source, 2, 2));
        part.Clear();
        Assert.True(part.CopyDataFrom_Partial(source, 2, 2, intersectionOnly: true));
        Assert.Equal(new[] { 9, 0 }, Row(part, 0));
        // Source rows 1-2 and columns 0-1 go into part, so part's row 1 is 7, 8.
        Assert.True(source.CopyDataPartialTo(part, 0, 1));
        Assert.Equal(new[] { 7, 8 }, Row(part, 1));
        Assert.True(source.HasSameDimensionsAs(whole));

        byte[] pixels = { 0, 51, 102, 153, 204, 255 };
        using var fromBuffer = new SuMatrix(3, 2, true);
        // An unpadded 3x2 buffer. The round trip gives the same bytes because the range 0..255
        // maps onto itself.
        Assert.True(fromBuffer.CopyDataFrom8bitPixelBuffer(pixels));
        Assert.Equal(new[] { 153, 204, 255 }, Row(fromBuffer, 1));
        var back = new byte[6];
        Assert.True(fromBuffer.CopyDataTo8bitPixelBuffer(back));
        Assert.Equal(pixels, back);
        using var fromPart = new SuMatrix(2, 1, true);
        // Offset (1, 1) in a buffer 3 wide and 2 high starts at index 1 * 3 + 1 = 4, which gives
        // 204 and 255.
        Assert.True(fromPart.CopyDataFrom8bitPixelBuffer_Partial(pixels, 1, 1, 3, 2));
        Assert.Equal(new[] { 204, 255 }, Row(fromPart, 0));

        // The value range is shifted to start at 0, then scaled onto 0..255.
        using SuMatrix wide = FromRows(new[] { -40, 20, 60 });
        var scaled = new byte[3];
        Assert.True(wide.CopyDataTo8bitPixelBuffer(scaled));
        // The range is 100, so 20 shifts to 60 and scales to 60 * 255 / 100 = 153.
        Assert.Equal(new byte[] { 0, 153, 255 }, scaled);
        using SuMatrix shifted = FromRows(new[] { 100, 228, 355 });
        Assert.True(shifted.CopyDataTo8bitPixelBuffer(scaled));
        // The range is 255, so 228 shifts to 128 and keeps that value.
        Assert.Equal(new byte[] { 0, 128, 255 }, scaled);
    }

    [Fact]
    public void ByteMatrixCopiesUse4ByteRows()
    {
        // Buffer rows are padded to 4 bytes. A 3-wide row takes 4 bytes: the padding byte 99 is
        // skipped on read and written back as 0.
        using var mat = new SuByteMatrix(3, 2, true);
        Assert.Equal((3, 2, 6), (mat.GetWidth(), mat.GetHeight(), mat.GetDataCnt()));
        byte[] buffer = { 1, 2, 3, 99, 4, 5, 6, 99 };
        Assert.True(mat.CopyDataFrom8bitPixelBuffer(buffer));
        Assert.Equal(4, mat.Get(0, 1));
        // The flat index counts only pixels, not padding, so index 5 is (2, 1), which holds 6.
        Assert.Equal(6, mat.Get(5));
        using var copy = new SuByteMatrix(mat);
        var back = new byte[8];
        Assert.True(copy.CopyDataTo8bitPixelBuffer(back));
        Assert.Equal(new byte[] { 1, 2, 3, 0, 4, 5, 6, 0 }, back);
        using var other = new SuByteMatrix(3, 2, false);
        Assert.True(other.CopyDataFrom(mat));
        Assert.Equal(5, other.Get(1, 1));
        mat.Dispose();
        Assert.Equal(0, mat.GetWidth());
        // Copying from a disposed matrix fails.
        Assert.False(other.CopyDataFrom(mat));
    }

    [Fact]
    public void SmoothingFilters()
    {
        using SuMatrix avg = FromRows(new[] { 0, 0, 0 }, new[] { 0, 90, 0 }, new[] { 0, 0, 0 });
        avg.FilterAvg(1);
        // A 3x3 mean gives 90 / 9 = 10.
        Assert.Equal(10, avg.Get(1, 1));

        using SuMatrix median = FromRows(new[] { 10, 10, 10 }, new[] { 10, 200, 10 }, new[] { 10, 10, 10 });
        median.FilterMedian(1);
        // The median of eight tens and one 200 is 10.
        Assert.Equal(10, median.Get(1, 1));

        using SuMatrix gauss = FromRows(new[] { 0, 0, 0, 0, 0 }, new[] { 0, 0, 0, 0, 0 }, new[] { 0, 0, 100, 0, 0 }, new[] { 0, 0, 0, 0, 0 }, new[] { 0, 0, 0, 0, 0 });
        gauss.FilterGaussBlur(1.0);
        // Blurring lowers the peak without flattening it, gives nearer pixels more than farther
        // ones and keeps the result symmetric.
        Assert.InRange(gauss.Get(2, 2), 10, 99);
        Assert.True(gauss.Get(1, 2) > gauss.Get(0, 2));
        Assert.Equal(gauss.Get(1, 2), gauss.Get(3, 2));

        using SuMatrix interlaced = FromRows(new[] { 10, 10 }, new[] { 99, 99 }, new[] { 30, 30 }, new[] { 99, 99 });
        interlaced.Deinterlace();
        // Row 1 becomes the mean of rows 0 and 2, (10 + 30) / 2 = 20. The last row, with no row
        // below it, takes row 2's value.
        Assert.Equal(new[] { 20, 20 }, Row(interlaced, 1));
        Assert.Equal(new[] { 30, 30 }, Row(interlaced, 3));

        // A dark horizontal line two pixels thick is filled in; the light image around it stays.
        using SuMatrix line = DetectionTests.SquareImage(200, 0, 0, 3, 9, 9, 9);
        for (int x = 0; x < 9; x++) { line.Set(200, x, 5); line.Set(200, x, 6); line.Set(200, x, 7); line.Set(200, x, 8); }
        line.FilterThickLine(2, true, true);
        Assert.Equal(200, line.Get(4, 3));
        Assert.Equal(200, line.Get(4, 0));
    }

    [Fact]
    public void ThresholdsWithAndWithoutNormalisation()
    {
        // With normalisation, 100 becomes 64, which fails threshold 100, while 200 becomes 128,
        // which passes. With ToZero and no normalisation, 100 itself is zeroed, so only values
        // above the threshold survive.
        int[] values = { 0, 100, 200, 400 };
        // Builds a fresh one-row matrix on each call and disposes it after reading the row back.
        int[] Apply(SUIMGPROC_MATTHRESH method, bool normalize, int thresh)
        {
            using SuMatrix mat = FromRows(values);
            mat.FilterThreshold(thresh, method, normalize);
            return Row(mat, 0);
        }
        // Normalised, 0..400 becomes 0..255 (0, 64, 128, 255) before the threshold.
        Assert.Equal(new[] { 0, 0, 255, 255 }, Apply(SUIMGPROC_MATTHRESH.Binary, true, 100));
        // Without normalisation the values are thresholded as they are.
        Assert.Equal(new[] { 0, 0, 200, 400 }, Apply(SUIMGPROC_MATTHRESH.ToZero, false, 100));

        // Adaptive: a pixel brighter than its neighbourhood's mean plus the constant is set.
        using SuMatrix adaptive = DetectionTests.SquareImage(50, 52, 4, 4, 1, 9, 9);
        // Raises one pixel well above its surroundings, and the far pixel (4, 4) is expected to
        // drop to 0.
        adaptive.Set(120, 1, 1);
        adaptive.FilterThresholdAdaptive(2, 10);
        Assert.Equal(255, adaptive.Get(1, 1));
        Assert.Equal(0, adaptive.Get(4, 4));
    }

    [Fact]
    public void ByteMatrixFilters()
    {
        using var mat = new SuByteMatrix(5, 5, true);
        // The 5-wide rows pad to an 8-byte stride, so 5 rows need 40 bytes and index 2 * 8 + 2 is
        // pixel (2, 2).
        var image = new byte[40];
        image[2 * 8 + 2] = 225;
        mat.CopyDataFrom8bitPixelBuffer(image);
        using var avg = new SuByteMatrix(mat);
        avg.FilterAvg(1);
        // 225 / 9 = 25 at the neighbour (1, 1).
        Assert.Equal(25, avg.Get(1, 1));
        using var gauss = new SuByteMatrix(mat);
        gauss.FilterGaussBlur(1.0);
        Assert.InRange(gauss.Get(2, 2), 10, 224);
        using var thresh = new SuByteMatrix(mat);
        thresh.FilterThreshold(100, SUIMGPROC_MATTHRESH.BinaryInverse);
        // BinaryInverse maps 225, which is above 100, to 0 and the background 0 to 255.
        Assert.Equal((0, 255), (thresh.Get(2, 2), thresh.Get(0, 0)));
        using var adaptive = new SuByteMatrix(mat);
        // Unlike BinaryInverse, the adaptive threshold sets the bright centre to 255 and the dark
        // corner to 0.
        adaptive.FilterAdaptiveThreshold(1, 5);
        Assert.Equal((255, 0), (adaptive.Get(2, 2), adaptive.Get(0, 0)));
    }
}
