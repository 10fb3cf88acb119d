/*
 * Shadow sizes; each member's Description holds the class-style string that
 * SuEnumExtensions.GetDescription returns for it.
 */
using System.ComponentModel;

namespace Taltevan.GoData.Entities.Enums.Components
{
    public enum SuShadowType
    {
        [Description("")]
        None = 0,
        [Description("shadow-sm")]
        Small = 1,
        [Description("shadow")]
        Regular = 2,
        [Description("shadow-lg")]
        Large = 3
    }
}
