/*
 * Maps the Configuration table row that turns dashboard widgets (job timeline, machine status
 * summary chart, material chart) on or off, with per-widget auto-refresh switches and refresh
 * rates.
 */
using Taltevan.GoData.Entities.Model.Base;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Taltevan.GoData.Entities.Model
{
    [Table("Configuration")]
    public class SuConfigurationMo
    {
        [Key]
        public int ConfigKey { get; set; }
        /// <summary>
        /// Nullable, so a missing database value stays null rather than false, and readers must
        /// decide what null means.
        /// </summary>
        public bool? EnableAutoRefreshJobTimeline { get; set; }
        public bool? EnableAutoRefreshMachineStatusSummaryChart { get; set; }
        public bool? EnableAutoRefreshMaterialChart { get; set; }
        public bool? EnableJobTimeline { get; set; }
        public bool? EnableMachineStatusSummaryChart { get; set; }
        public bool? EnableMaterialChart { get; set; }
        /// <summary>
        /// Not nullable, so an unset rate reads as 0.
        /// </summary>
        public int JobTimelineRefreshRate { get; set; }
        public int MachineStatusSummaryChartRefereshRate { get; set; }
        public int MaterialChartRefreshRate { get; set; }
        /// <summary>
        /// Gets or sets the default metric unit for MTC
        /// 0 = "inches"
        /// 1 = "centimeters"
        /// </summary>
        public int MaterialChartDefaultMetricUnit { get; set; }
    }
}
