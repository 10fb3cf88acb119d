/*
 * Chooses where a pocket connects: the closest possible start, its start point, or its end point.
 */
namespace ElriNia
{
    using System.Diagnostics.CodeAnalysis;
    using System.Xml.Serialization;

    public enum SuPocketConnectMode
    {
        ClosestPossibleStartPoint,
        StartPoint,
        EndPoint
    }
}
