/*
 * One entry on a timeline: header, time and body text, a list of footer buttons, and two enums,
 * icon and type, each paired with a read-only text property computed from the enum's description
 * on every read.
 */
using Taltevan.GoData.Entities.Enums.Components.Timeline;
using Taltevan.GoData.Entities.Extensions;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Taltevan.GoData.Entities.Model.Components.Timeline
{
    public class SuTimelineItem
    {
        #region Public Properties

        public string Body { get; set; }

        public List<SuTimelineButton> Footer { get; set; } = new List<SuTimelineButton>();

        public string HeaderText { get; set; }

        public string ItemIconText => SuEnumExtensions.GetDescription(ItemIcon);

        /// <summary>
        /// No initializer, so it holds the enum's zero value until set.
        /// </summary>
        public SuTimelineItemIcon ItemIcon { get; set; }

        public string ItemTypeText => SuEnumExtensions.GetDescription(ItemType);

        public SuTimelineEventType ItemType { get; set; } = SuTimelineEventType.UndefinedStatus;

        public string Time { get; set; }

        #endregion Public Properties
    }
}
