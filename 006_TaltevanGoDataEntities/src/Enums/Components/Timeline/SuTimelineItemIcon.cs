/*
 * Timeline icon kinds whose Descriptions are "fa-" icon names; Comment is zero, so an unset value
 * gives "fa-comment".
 */
using System.ComponentModel;

namespace Taltevan.GoData.Entities.Enums.Components.Timeline
{
    public enum SuTimelineItemIcon
    {
        [Description("fa-comment")]
        Comment = 0,
        [Description("fa-check-square")]
        Check = 1,
        [Description("fa-envelope")]
        Letter = 2,
        [Description("fa-user")]
        UserActivity = 3,
        [Description("fa-clock")]
        Wait = 4
    }
}
