/*
 * Length units a measurement can be expressed in, covering millimetre and inch variants, HPGL
 * steps, screen pixels, Dtp, Mmh, and Undefined.
 */
namespace ElriNia
{
    using System.Diagnostics.CodeAnalysis;
    using System.Xml.Serialization;

    public enum SpaceUnit
    {
        Dtp,
        Mmh,
        HpglSteps,
        ScreenPixels,
        Mm,
        Cm,
        Inch,
        InchOneThousandth,
        InchFiveThousandth,
        MmOneTenth,
        MmTwentyFiveThousandth,
        Undefined
    }
}
