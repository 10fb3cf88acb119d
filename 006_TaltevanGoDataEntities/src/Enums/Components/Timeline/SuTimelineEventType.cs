/*
 * Timeline event kinds, each mapped through its Description to a "bg-" colour string. Other is
 * zero, so an unset value reads as Other and yields "bg-purple".
 */
using System.ComponentModel;

namespace Taltevan.GoData.Entities.Enums.Components.Timeline
{
    public enum SuTimelineEventType
    {
        [Description("bg-purple")]
        Other = 0,
        [Description("bg-maroon")]
        Highlight = 1,
        [Description("bg-red")]
        Important = 2,
        [Description("bg-blue")]
        Information = 3,
        [Description("bg-green")]
        Successful = 4,
        [Description("bg-gray")]
        UndefinedStatus = 5,
        [Description("bg-yellow")]
        Warning = 6
    }
}
