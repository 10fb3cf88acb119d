/*
 * Builds a white 32 by 32 image with a dark square, traces it with one-pixel margins on every
 * side, and prints the number of shapes, the error code and the points of the first outline.
 */
using System;
using SuVisionTraceLib;

public static class SuVisionTraceLibExample
{
    public static void Run()
    {
        // A white 32x32 image with a dark 10x10 square in it.
        const int size = 32;
        var image = new byte[size * size];
        // Index i is column i % size and row i / size. Columns and rows 8..17 are set to 0, which
        // forms the 10 by 10 dark square.
        for (int i = 0; i < image.Length; i++)
            image[i] = (i % size >= 8 && i % size < 18 && i / size >= 8 && i / size < 18) ? (byte)0 : (byte)255;

        using var tracer = new SuVisionTracer();
        tracer.SetImage(image, size, size);
        tracer.SetMargins(1, 1, 1, 1);
        tracer.SetMarginCols(true, true, true, true);
        int error = 0;
        using SuVectorShapeCollection shapes = tracer.Trace(12, 12, 128, false, 2, ref error);
        Console.WriteLine($"SuVisionTraceLib: {shapes.GetVectorShapeCount()} shape(s), error {error}");
        // Takes the shape at index 0, which assumes the trace returned at least one shape.
        SuVectorShape outline = shapes.GetVectorShape(0);
        for (int i = 0; i < outline.GetPointCount(); i++)
            Console.WriteLine($"  ({outline.GetPoint(i).x}, {outline.GetPoint(i).y})");
    }
}
