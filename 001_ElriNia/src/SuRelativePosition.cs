/*
 * Names the four sides that a position can be given relative to.
 */
namespace ElriNia
{
    using System.Diagnostics.CodeAnalysis;
    using System.Xml.Serialization;

    public enum SuRelativePosition
    {
        Top,
        Bottom,
        Left,
        Right
    }
}
