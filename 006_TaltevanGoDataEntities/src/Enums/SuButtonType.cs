/*
 * Button styles mapped by Description to "btn-" class strings. Default is zero, so an
 * uninitialized value yields "btn-default" from GetDescription.
 */
using System.ComponentModel;

namespace Taltevan.GoData.Entities.Enums
{
    public enum SuButtonType
    {
        [Description("btn-default")]
        Default = 0,
        [Description("btn-danger")]
        Danger = 1,
        [Description("btn-info")]
        Info = 2,
        [Description("btn-primary")]
        Primary = 3,
        [Description("btn-secondary")]
        Secondary = 4,
        [Description("btn-success")]
        Success = 5,
        [Description("btn-warning")]
        Warning = 6
    }
}
