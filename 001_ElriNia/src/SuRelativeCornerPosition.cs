/*
 * Names the four corners that a position can be given relative to.
 */
namespace ElriNia
{
    using System.Diagnostics.CodeAnalysis;
    using System.Xml.Serialization;

    public enum SuRelativeCornerPosition
    {
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }
}
