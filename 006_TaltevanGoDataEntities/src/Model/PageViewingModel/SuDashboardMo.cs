/*
 * Holds the widgets the dashboard page shows: boxes for job and error counts, progress boxes, a
 * card, pie charts, bar-and-line charts, a job timeline and the total hours down and running.
 */
using Taltevan.GoData.Entities.Model.Base;
using Taltevan.GoData.Entities.Model.Components.Boxes;
using Taltevan.GoData.Entities.Model.Components.Cards;
using Taltevan.GoData.Entities.Model.Components.Charts;
using Taltevan.GoData.Entities.Model.Components.Timeline;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Taltevan.GoData.Entities.Model.PageViewingModel
{
    public class SuDashboardMo
    {
        #region Progress , Complete and All Jobs
        public SuShowBoxModel CapturedErrors { get; set; }
        public SuCardModel Card { get; set; }
        public SuShowBoxModel CompletedJobs { get; set; }
        public SuChartBarAndLineModel DowntimeChart { get; set; }
        public SuShowBoxModel IncompleteJobs { get; set; }
        public SuChartModel JobStatusPieChart { get; set; }
        public SuChartModel MachineStatusPieChart { get; set; }
        public SuTimelineModel JobTimeline { get; set; }
        /// <summary>
        /// Progress boxes add Percent and PercentDescription to the base box, while show boxes add
        /// a link.
        /// </summary>
        public SuProgressBoxModel MachineErrors { get; set; }
        public SuChartBarAndLineModel MaterialBarChart { get; set; }
        public SuProgressBoxModel OutputInterrupted { get; set; }
        /// <summary>
        /// Plain integer hour counts, unlike the other members, which are component models and
        /// start null.
        /// </summary>
        public int TotalHoursDown { get; set; }
        public int TotalHoursRunning { get; set; }
        public SuShowBoxModel TotalJobsRun { get; set; }
        public SuChartBarAndLineModel UptimeChart { get; set; }
        #endregion
    }
}
