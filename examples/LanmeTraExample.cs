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
        for (int y = 0; y < height; y++)
            for (int x = 0; x < width; x++)
                pixels[y * width + x] = (byte)(x >= 24 && x < 40 && y >= 16 && y < 32 ? 220 : 40 + (x + y) % 7);

        using var mat = new SuMatrix(width, height, true);
        mat.CopyDataFrom8bitPixelBuffer(pixels);
        mat.FilterMedian(1);
        mat.FilterGaussBlur(1.0);
        mat.FilterThreshold(128, SUIMGPROC_MATTHRESH.Binary);

        string bmp = Path.Combine(Path.GetTempPath(), "lanmetra-example.bmp");
        mat.WriteToBmpFile(bmp);
        Console.WriteLine($"LanmeTra: thresholded {mat.GetWidth()} x {mat.GetHeight()} matrix, values {mat.GetLower()}..{mat.GetUpper()}, written to {bmp}");
    }
}
