/*
 * Area units numbered from one, so the default zero is no member and
 * SuEnumExtensions.GetDescription returns "0" for it.
 */
using System.ComponentModel;

namespace Taltevan.GoData.Entities.Enums
{
    public enum SuMetricUnits
    {
        [Description("mm2 - square millimeter")]
        SquareMillimeter = 1,
        [Description("cm2 - square centimeter")]
        SquareCentimeter = 2,
        [Description("inc2 - square inches")]
        SquareInches = 3,
        [Description("m2 - square meter")]
        SquareMeter = 4
    }
}
