/*
 * Four placement sides; SuEnumExtensions.GetDescription returns each member's lowercase
 * Description word instead of its name.
 */
using System.ComponentModel;

namespace Taltevan.GoData.Entities.Enums.Components
{
    public enum SuPositionType
    {
        [Description("bottom")]
        Bottom = 0,
        [Description("left")]
        Left = 1,
        [Description("right")]
        Right = 2,
        [Description("top")]
        Top = 3
    }
}
