
/*
 * Holds shared floating-point tolerances, from 1E-05 down to 1E-10, as compile-time constants.
 */
namespace ElriNia;

public class ElriNiaConstants
{
    public const double MediumError = 1E-05;

    public const double SmallError = 1E-06;

    public const double VerySmallError = 1E-10;

    public const double BezierRootsEpsilon = 1E-06;
}
