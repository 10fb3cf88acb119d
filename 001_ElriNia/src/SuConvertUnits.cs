/*
 * Converts lengths, angles and accelerations between units, routing most conversions through
 * millimetres. The factors live in static fields set by the static constructor, which then
 * computes two public factors from them. SpaceUnitToMm turns any supported unit into millimetres
 * and MmToSpaceUnit turns millimetres into the target unit, so SpaceUnitToSpaceUnit just chains
 * the two. Init may replace the HpglSteps factor at any time, and every later HpglSteps conversion
 * uses the new value.
 */
using System;

namespace ElriNia;

public static class SuConvertUnits
{
    /// <summary>
    /// Standard gravity in metres per second squared; it is the only readonly factor, so only the
    /// static constructor sets it.
    /// </summary>
    private static readonly double dStandardGravity;

    /// <summary>
    /// Defaults to 40 and is the only factor Init changes; both HpglSteps cases read it.
    /// </summary>
    private static double dHpglStepsPerMm;

    private static double dCmPerInch;

    private static double dDegreesPerRadian;

    private static double dDtpPerInch;

    /// <summary>
    /// Set to 100, so one millimetre is 100 Mmh; each XxxToMmh method first reaches millimetres and
    /// then multiplies by this.
    /// </summary>
    private static double dMmhPerMm;

    private static double dMmPerFoot;

    private static double dMmPerInch;

    private static double dMmPerMil;

    private static double dMmPerMile;

    private static double dMmPerYard;

    private static double dMmtPerMm;

    private static double dWpfUnitsPerInch;

    /// <summary>
    /// Public and writable, derived as 72 / 25.4, about 2.8346; assigning it changes every Dtp
    /// conversion, CmToDtp and DtpToCm included.
    /// </summary>
    public static double DtpPerMm;

    /// <summary>
    /// Derived as 72 / 96 = 0.75, so DtpToWpfUnits(72) returns 96.
    /// </summary>
    public static double dDtpPerWpfUnits;

    public static double AngstromToMmh(double dNm)
    {
        return dNm / 10000000.0 * dMmhPerMm;
    }

    public static double AstronomicalUnitsToMmh(double dAstronomicalUnits)
    {
        return dAstronomicalUnits * 149597870691000.0 * dMmhPerMm;
    }

    public static double CmToDtp(double dCm)
    {
        return dCm * DtpPerMm * 10.0;
    }

    public static double CmToInch(double dCm)
    {
        return dCm / dCmPerInch;
    }

    public static double CmToMm(double dCm)
    {
        return dCm * 10.0;
    }

    public static double CmToMmh(double dCm)
    {
        return dCm * 10.0 * dMmhPerMm;
    }

    public static double DamToMmh(double dDam)
    {
        return dDam * 10000.0 * dMmhPerMm;
    }

    public static double DegreesToRadians(double dDegrees)
    {
        return dDegrees / dDegreesPerRadian;
    }

    public static double DmToMmh(double dDm)
    {
        return dDm * 100.0 * dMmhPerMm;
    }

    public static double DtpToCm(double dDtp)
    {
        return dDtp / (DtpPerMm * 10.0);
    }

    public static double DtpToInch(double dDtp)
    {
        return dDtp / dDtpPerInch;
    }

    public static double DtpToMm(double dDtp)
    {
        return dDtp / DtpPerMm;
    }

    public static double DtpToMmh(double dDtp)
    {
        return dDtp / DtpPerMm * dMmhPerMm;
    }

    public static double DtpToWpfUnits(double dDtp)
    {
        return dDtp / dDtpPerWpfUnits;
    }

    public static double FeetToMmh(double dFeet)
    {
        return dFeet * dMmPerFoot * dMmhPerMm;
    }

    public static double GmToMmh(double dGm)
    {
        return dGm * 1E+12 * dMmhPerMm;
    }

    /// <summary>
    /// Example: an input of 1 gives 9.81 from GunitsToMss, then 9810 here.
    /// </summary>
    public static double GunitsToMmss(double dGunits)
    {
        return 1000.0 * GunitsToMss(dGunits);
    }

    public static double GunitsToMss(double dGunits)
    {
        return dGunits * dStandardGravity;
    }

    public static double HmToMmh(double dHm)
    {
        return dHm * 100000.0 * dMmhPerMm;
    }

    public static double InchToCm(double dInch)
    {
        return dInch * dCmPerInch;
    }

    public static double InchToDtp(double dInch)
    {
        return dInch * dDtpPerInch;
    }

    public static double InchToMm(double dInch)
    {
        return dInch * dMmPerInch;
    }

    public static double InchToMmh(double dInch)
    {
        return dInch * dMmPerInch * dMmhPerMm;
    }

    /// <summary>
    /// Replaces the HpglSteps factor for all callers; with 0, SpaceUnitToMm returns infinity for
    /// HpglSteps (NaN for a zero input) and MmToSpaceUnit returns 0.
    /// </summary>
    public static void Init(double dHpglStepsPerMm)
    {
        SuConvertUnits.dHpglStepsPerMm = dHpglStepsPerMm;
    }

    public static double KmToMmh(double dKm)
    {
        return dKm * 1000000.0 * dMmhPerMm;
    }

    public static double LyToMmh(double dly)
    {
        return dly * 9.46052840500002E+18 * dMmhPerMm;
    }

    public static double MicronsToMmh(double dNm)
    {
        return dNm / 1000.0 * dMmhPerMm;
    }

    public static double MileToMmh(double dMile)
    {
        return dMile * dMmPerMile * dMmhPerMm;
    }

    public static double MilToMm(double dMil)
    {
        return dMil * dMmPerMil;
    }

    public static double MilToMmh(double dMil)
    {
        return dMil * dMmPerMil * dMmhPerMm;
    }

    public static double MmhToMm(double dMmh)
    {
        return dMmh / dMmhPerMm;
    }

    /// <summary>
    /// Goes through millimetres first: MmhToSpaceUnit(2540, Inch) gives 25.4 mm, then 1 inch.
    /// </summary>
    public static double MmhToSpaceUnit(double dValue, SpaceUnit eUnit)
    {
        return MmToSpaceUnit(MmhToMm(dValue), eUnit);
    }

    public static double MmssToGunits(double dMmss)
    {
        return MssToGunits(dMmss / 1000.0);
    }

    public static double MmToCm(double dMm)
    {
        return dMm / 10.0;
    }

    public static double MmToDtp(double dMm)
    {
        return dMm * DtpPerMm;
    }

    public static double MmToInch(double dMm)
    {
        return dMm / dMmPerInch;
    }

    public static double MmToMil(double dMm)
    {
        return dMm / dMmPerMil;
    }

    public static double MmToMmh(double dMm)
    {
        return dMm * dMmhPerMm;
    }

    public static double MmToMmt(double dMm)
    {
        return dMm * dMmtPerMm;
    }

    public static double MmToSpaceUnit(double dValue, SpaceUnit eUnit)
    {
        // Sub-unit cases divide by the sub-unit size to count how many fit: 25.4 mm is 254
        // MmOneTenth, 1016 MmTwentyFiveThousandth, 1000 InchOneThousandth or 200
        // InchFiveThousandth.
        switch (eUnit)
        {
            case SpaceUnit.Dtp:
                return MmToDtp(dValue);
            case SpaceUnit.HpglSteps:
                return dValue * dHpglStepsPerMm;
            case SpaceUnit.Mm:
                return dValue;
            case SpaceUnit.Mmh:
                return MmToMmh(dValue);
            case SpaceUnit.Inch:
                return MmToInch(dValue);
            case SpaceUnit.MmOneTenth:
                return dValue / 0.1;
            case SpaceUnit.MmTwentyFiveThousandth:
                return dValue / 0.025;
            case SpaceUnit.InchOneThousandth:
                return MmToInch(dValue) / 0.001;
            case SpaceUnit.InchFiveThousandth:
                return MmToInch(dValue) / 0.005;
            case SpaceUnit.Cm:
                return MmToCm(dValue);
            // Any SpaceUnit value not listed above throws instead of returning a value.
            default:
                throw new NotSupportedException();
        }
    }

    public static double MssToGunits(double dMss)
    {
        return dMss / dStandardGravity;
    }

    public static double MToMmh(double dM)
    {
        return dM * 1000.0 * dMmhPerMm;
    }

    public static double NmToMmh(double dNm)
    {
        return dNm / 1000000.0 * dMmhPerMm;
    }

    public static double ParsecToMmh(double dParsec)
    {
        return dParsec * 3.0856778199999996E+19 * dMmhPerMm;
    }

    public static double RadiansToDegrees(double dRadians)
    {
        return dRadians * dDegreesPerRadian;
    }

    public static double SpaceUnitToMmh(double dValue, SpaceUnit eUnit)
    {
        return MmToMmh(SpaceUnitToMm(dValue, eUnit));
    }

    public static double SpaceUnitToMm(double dValue, SpaceUnit eUnit)
    {
        // Covers the same ten units as MmToSpaceUnit, each case multiplying where the other
        // divides, so a round trip through millimetres returns the input up to rounding.
        switch (eUnit)
        {
            case SpaceUnit.HpglSteps:
                return dValue / dHpglStepsPerMm;
            case SpaceUnit.Cm:
                return CmToMm(dValue);
            case SpaceUnit.Mmh:
                return MmhToMm(dValue);
            case SpaceUnit.Dtp:
                return DtpToMm(dValue);
            case SpaceUnit.Mm:
                return dValue;
            case SpaceUnit.MmOneTenth:
                return dValue * 0.1;
            case SpaceUnit.Inch:
                return InchToMm(dValue);
            case SpaceUnit.MmTwentyFiveThousandth:
                return dValue * 0.025;
            case SpaceUnit.InchOneThousandth:
                return InchToMm(dValue) * 0.001;
            case SpaceUnit.InchFiveThousandth:
                return InchToMm(dValue) * 0.005;
            default:
                throw new NotSupportedException();
        }
    }

    public static double SpaceUnitToSpaceUnit(double dValue, SpaceUnit eUnitFrom, SpaceUnit eUnitTo)
    {
        // Equal units return the input untouched, skipping both switches, so no rounding is added
        // and even a unit neither switch handles passes through without throwing.
        if (eUnitFrom == eUnitTo)
        {
            return dValue;
        }

        // Example: 1 Inch to Dtp gives 25.4 mm, then 25.4 × 72 / 25.4 = 72.
        return MmToSpaceUnit(SpaceUnitToMm(dValue, eUnitFrom), eUnitTo);
    }

    /// <summary>
    /// Each of the four values goes through the scalar overload on its own, so equal units keep the
    /// values and unsupported units throw.
    /// </summary>
    public static StRect SpaceUnitToSpaceUnit(StRect rect, SpaceUnit eUnitFrom, SpaceUnit eUnitTo)
    {
        // The position and the size are both converted.
        return new StRect(new StPoint(SpaceUnitToSpaceUnit(rect.Left, eUnitFrom, eUnitTo), SpaceUnitToSpaceUnit(rect.Top, eUnitFrom, eUnitTo)), new StSize(SpaceUnitToSpaceUnit(rect.Width, eUnitFrom, eUnitTo), SpaceUnitToSpaceUnit(rect.Height, eUnitFrom, eUnitTo)));
    }

    public static double UinchToMmh(double dUinch)
    {
        // Dividing by a million gives inches before scaling: an input of 1000000 gives 25.4 mm,
        // then 2540 Mmh.
        return dUinch / 1000000.0 * dMmPerInch * dMmhPerMm;
    }

    public static double YardToMmh(double dYard)
    {
        return dYard * dMmPerYard * dMmhPerMm;
    }

    static SuConvertUnits()
    {
        dStandardGravity = 9.81;
        dHpglStepsPerMm = 40.0;
        dCmPerInch = 2.54;
        // About 57.2958, so DegreesToRadians(180) returns pi.
        dDegreesPerRadian = 180.0 / Math.PI;
        dDtpPerInch = 72.0;
        dMmhPerMm = 100.0;
        dMmPerFoot = 304.8;
        dMmPerInch = 25.4;
        dMmPerMil = 0.0254;
        dMmPerMile = 1609344.0;
        dMmPerYard = 914.4;
        dMmtPerMm = 10.0;
        dWpfUnitsPerInch = 96.0;
        // Derived factors come last because they read dDtpPerInch, dMmPerInch and
        // dWpfUnitsPerInch, which are still 0 until assigned above.
        DtpPerMm = dDtpPerInch / dMmPerInch;
        dDtpPerWpfUnits = dDtpPerInch / dWpfUnitsPerInch;
    }
}
