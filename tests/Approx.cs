using ElriNia;
using Xunit;

/// <summary>
/// Comparisons within a tolerance for the geometry tests.
/// </summary>
internal static class Approx
{
    public static void Near(double expected, double actual, double tol = 1e-6) => Assert.InRange(actual, expected - tol, expected + tol);

    public static void Near(StPoint expected, StPoint actual, double tol = 1e-6)
    {
        Near(expected.X, actual.X, tol);
        Near(expected.Y, actual.Y, tol);
    }
}
