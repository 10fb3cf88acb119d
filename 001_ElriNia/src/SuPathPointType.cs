/*
 * Marks a path point as either a control point or an end point.
 */
namespace ElriNia
{
    using System.Diagnostics.CodeAnalysis;
    using System.Xml.Serialization;

    public enum SuPathPointType
    {
        Control,
        End
    }
}
