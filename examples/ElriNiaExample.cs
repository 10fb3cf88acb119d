/*
 * Builds a rounded-rectangle path, rotates it by 90 degrees and moves it. It then prints the
 * segment count, the winding direction, and the bounding box in millimetres and in inches.
 */
using System;
using ElriNia;

public static class ElriNiaExample
{
    public static void Run()
    {
        // A 40 x 20 mm rectangle with 5 mm rounded corners, turned by 90 degrees and moved.
        SuPathFigure figure = SuPathFigureFactory.CreateRoundedRectangle(0, 20, 20, 40, 5, 5);
        var tfm = new SuTransform();
        tfm.Rotate90();
        tfm.Translate(100, 50);
        figure.Transform(tfm);

        StRect box = figure.GetBoundingBox(new SuTransform());
        // Converts the millimetre box to inches at 25.4 mm per inch, for the second half of the
        // printed line.
        StRect boxInch = SuConvertUnits.SpaceUnitToSpaceUnit(box, SpaceUnit.Mm, SpaceUnit.Inch);
        Console.WriteLine($"ElriNia: {figure.CreateSegmentLst(new SuTransform()).Count} segments, clockwise {figure.IsClockWise(new SuTransform())}");
        Console.WriteLine($"  bounding box {box.Width:0.##} x {box.Height:0.##} mm at ({box.Left:0.##}, {box.Top:0.##}) = {boxInch.Width:0.###} x {boxInch.Height:0.###} inch");
    }
}
