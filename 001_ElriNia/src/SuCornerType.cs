/*
 * Selects which corners apply: outside ones, inside ones, or all of them.
 */
namespace ElriNia
{
    using System.Diagnostics.CodeAnalysis;
    using System.Xml.Serialization;

    public enum SuCornerType
    {
        Outside,
        Inside,
        All
    }
}
