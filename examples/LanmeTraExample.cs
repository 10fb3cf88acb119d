/*
 * Builds a synthetic grey image with a bright square. It runs median, Gaussian and threshold
 * filters on one matrix and writes it as a bitmap, then searches a row-padded copy of the same
 * pixels for the square as a square mark.
 */
using System;
using System.IO;
using LanmeTra;

public static class LanmeTraExample
{
    public static void Run()
    {
        // A 64 x 48 grey image with a bright 16 x 16 square, from an 8-bit pixel buffer.
        const int width = 64, height = 48;
        var pixels = new byte[width * height];
        // Pixels inside x 24..39 and y 16..31 are 220. The background varies from 40 to 46 through
        // (x + y) % 7, so it is not perfectly flat.
        for (int y = 0; y < height; y++)
            for (int x = 0; x < width; x++)
                pixels[y * width + x] = (byte)(x >= 24 && x < 40 && y >= 16 && y < 32 ? 220 : 40 + (x + y) % 7);

        using var mat = new SuMatrix(width, height, true);
        mat.CopyDataFrom8bitPixelBuffer(pixels);
        mat.FilterMedian(1);
        mat.FilterGaussBlur(1.0);
        // After the filters, the Binary threshold at 128 separates the bright square from the
        // background.
        mat.FilterThreshold(128, SUIMGPROC_MATTHRESH.Binary);

        string bmp = Path.Combine(Path.GetTempPath(), "lanmetra-example.bmp");
        mat.WriteToBmpFile(bmp);
        // The bright square, found as a square mark in the original image.
        int stride = (width + 3) & ~3;
        var rows = new byte[stride * height];
        // Each unpadded row of width bytes is copied to the start of its padded row, and the
        // padding bytes stay zero.
        for (int y = 0; y < height; y++) Array.Copy(pixels, y * width, rows, y * stride, width);
        using var image = new SuByteMatrix(width, height, false);
        image.CopyDataFrom8bitPixelBuffer(rows);
        using var detector = new SuCannyDetector(image, null, null, null, SUIMGPROC_CIRCLEDETECTIONMETHOD.LegacyTaltevan);
        var mark = new SUIMGPROC_FEATUREMARK();
        // mark is filled in through ref, and its centre and width are printed whether or not a
        // square was found.
        bool found = detector.DetectSquare(16, 10, ref mark);
        Console.WriteLine($"LanmeTra: square mark found {found} at ({mark.pntMarkCenter.dX:0.#}, {mark.pntMarkCenter.dY:0.#}), size {mark.markWidth:0.#}");

        Console.WriteLine($"LanmeTra: thresholded {mat.GetWidth()} x {mat.GetHeight()} matrix, values {mat.GetLower()}..{mat.GetUpper()}, written to {bmp}");
    }
}
