/*
 * Timeline page data: the filter text in use plus one page of events; Events starts as an empty
 * SuPageResults whose Pagination and Items are null until filled.
 */
using Taltevan.GoData.Entities.Enums.Components.Timeline;
using Taltevan.GoData.Entities.Model.ApiResponse;
using System.Text.Json.Serialization;

namespace Taltevan.GoData.Entities.Model.Components.Timeline
{
    public class SuTimelineModel
    {
        #region Public Properties

        public string CurrentFilterCritera { get; set; }

        public SuPageResults<SuTimelineEvent> Events { get; set; } = new SuPageResults<SuTimelineEvent>();

        #endregion Public Properties
    }
}
