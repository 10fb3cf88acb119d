/*
 * Groups timeline items under one date string; EventTypeText is read-only and derived from
 * EventType, which starts as UndefinedStatus, and Items starts as an empty list rather than null.
 */
using Taltevan.GoData.Entities.Enums.Components.Timeline;
using Taltevan.GoData.Entities.Extensions;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Taltevan.GoData.Entities.Model.Components.Timeline
{
    public class SuTimelineEvent
    {
        #region Public Properties

        public string EventDate { get; set; }

        public string EventTypeText => SuEnumExtensions.GetDescription(EventType);

        public SuTimelineEventType EventType { get; set; } = SuTimelineEventType.UndefinedStatus;

        public List<SuTimelineItem> Items { get; set; } = new List<SuTimelineItem>();

        #endregion Public Properties
    }
}
