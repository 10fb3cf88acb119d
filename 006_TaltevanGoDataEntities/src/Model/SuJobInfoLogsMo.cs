using Newtonsoft.Json;
using Taltevan.GoData.Entities.Model.Base;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Taltevan.GoData.Entities.Model
{
    /// <summary>
    /// Overrides re-declare base members to add [Required] and the date converter for this table.
    /// </summary>
    [Table("JobInfoLogs")]
    public class SuJobInfoLogsMo : SuBaseJobInfoEvent
    {
        /// <summary>
        /// Name of the Job / Project that represents a print status.
        /// Format: string with length of 250
        /// </summary>
        [Required]
        public override string JobName { get; set; }

        /// <summary>
        /// A double is never null, so [Required] here accepts 0.
        /// </summary>
        [Required]
        public override double CopiesPerJob { get; set; }

        /// <summary>
        /// When the Job excution has ended.
        /// Format: datetime
        /// </summary>
        [JsonConverter(typeof(ModelBinders.Converters.SuCustomDateTimeConverter), "yyyy-MM-dd-HH-mm-ss")]
        public override DateTime? EndDate { get; set; }

        /// <summary>
        /// Name of the material MediaFrontEnd.
        /// Format: nvarchar with size of 50
        /// </summary>
        [Required]
        public override string MaterialName { get; set; }

        /// <summary>
        /// Like CopiesPerJob, this value-type [Required] cannot reject a missing value, because 0
        /// passes.
        /// </summary>
        [Required]
        public override double MaterialThickness { get; set; }

        [Required]
        public override double NumberOfJobs { get; set; }

        /// <summary>
        /// Starting time of the job to MTC.
        /// Format: datetime
        /// Newtonsoft.Json passes the format string to the converter's constructor. The layout is
        /// dash-separated year, month, day, 24-hour hour, minute and second.
        /// </summary>
        [JsonConverter(typeof(ModelBinders.Converters.SuCustomDateTimeConverter), "yyyy-MM-dd-HH-mm-ss")]
        [Required]
        public override DateTime StartDate { get; set; }

        /// <summary>
        /// The unit for the size parameters.
        /// "cm" or "inch"
        /// Format: nvarchar with length 10
        /// </summary>
        [Required]
        public override string Unit { get; set; }

        /// <summary>
        /// Sizes are in the unit named by Unit, and none of them is range-checked here.
        /// </summary>
        [Required]
        public override double HorizontalCopySize { get; set; }

        [Required]
        public override double HorizontalJobSize { get; set; }

        [Required]
        public override double VerticalCopySize { get; set; }

        [Required]
        public override double VerticalJobSize { get; set; }

        /// <summary>
        /// Identifies the application name for the specific job.
        /// Format: nvarchar with size of 50
        /// </summary>
        [Required]
        public override string AppName { get; set; }

        /// <summary>
        /// Identifies the application version of the concerned application.
        /// Format: nvarchar with size of 50
        /// </summary>
        [Required]
        public override string AppVersion { get; set; }

        /// <summary>
        /// MachineFirmwareID identifies or represent the machine firmware
        /// that is included in the job.
        /// Format: nvarchar with size of 50
        /// </summary>
        [Required]
        public override string MachineFirmwareID { get; set; }

        /// <summary>
        /// MachineModel identifies the model of the machine
        /// that is being part of the job.
        /// Format: nvarchar with size of 50
        /// </summary>
        [Required]
        public override string MachineModel { get; set; }

        /// <summary>
        /// MachineRomRevision represents the machine RomRevision
        /// that is used in the specific job.
        /// Format: nvarchar with size of 50
        /// </summary>
        [Required]
        public override string MachineRomRevision { get; set; }

        /// <summary>
        /// MachineId identifies a machine in the given customer environment.
        /// Format: nvarchar with size of 50
        /// </summary>
        [Required]
        public override string MachineID { get; set; }

        /// <summary>
        /// JobKey is automatically set from the machine,
        /// and is a unique identifier for the job that is executed.
        /// Format: Guid
        /// </summary>
        [Required]
        public override Guid JobKey { get; set; }

        /// <summary>
        /// Identifies the status of the new job. 
        /// Must be a number between 1 and 5.
        /// Irrelevant for post.
        /// Format: int with size of 2
        /// </summary>
        [Required]
        public int JobStatus { get; set; }

        /// <summary>
        /// Gets or sets the status related to the job
        /// </summary>
        [JsonIgnore]
        [ForeignKey("JobStatus")]
        public SuJobStatusDescMo JobDesc { get; set; }

        /// <summary>
        /// Both ends of the job–event link are [JsonIgnore], so serializing a job never follows the
        /// cycle back through JobInfo.
        /// </summary>
        [JsonIgnore]
        public List<SuRealTimeEventLogMo> EventDetails { get; set; }
    }
}
