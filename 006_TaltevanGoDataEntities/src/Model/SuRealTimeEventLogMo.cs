using Newtonsoft.Json;
using Taltevan.GoData.Entities.Model.Base;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Taltevan.GoData.Entities.Model
{
    /// <summary>
    /// Maps RealTimeEventLogs. Overrides exist to add [Key] and [Required] and the date converter
    /// to base members.
    /// </summary>
    [Table("RealTimeEventLogs")]
    public class SuRealTimeEventLogMo : SuBaseRealTimeEvent
    {
        /// <summary>
        /// The navigation uses EventID as its foreign key into EventDescriptions. It is ignored in
        /// JSON, so only the numeric EventID is sent or received.
        /// </summary>
        [JsonIgnore]
        [ForeignKey("EventID")]
        public SuEventDescriptionsMo EventDesc { get; set; }

        /// <summary>
        /// EventID represents the Event status.
        /// This comes from the EventDescriptions table.
        /// PK in FK from EventDescriptions
        /// Format: int with size of 11
        /// </summary>
        [Required]
        public int EventID { get; set; }

        /// <summary>
        /// This represents the EventLogID of the RealTimeEventLogs table.
        /// Format: int with size of 11
        /// </summary>
        [Key]
        public override int EventLogID { get; set; }

        /// <summary>
        /// This is represented by job name.
        /// Format: nvarchar with size of 250
        /// </summary>
        [Required]
        public override string JobID { get; set; }

        /// <summary>
        /// This is the back reference to the owning job. It is ignored in JSON, as is EventDetails
        /// on SuJobInfoLogsMo, so serialization cannot loop between the two.
        /// </summary>
        [JsonIgnore]
        public SuJobInfoLogsMo JobInfo { get; set; }

        /// <summary>
        /// JobKey unique identifier for a job.
        /// Format: Guid
        /// </summary>
        [Required]
        public override Guid JobKey { get; set; }

        /// <summary>
        /// Gets or Sets the current time from the machine
        /// </summary>
        [Required]
        [JsonConverter(typeof(ModelBinders.Converters.SuCustomDateTimeConverter), "yyyy-MM-dd-HH-mm-ss")]
        public override DateTime LogStamp { get; set; }

        /// <summary>
        /// MachineId identifies a machine in the given customer environment.
        /// Format: nvarchar with size of 50
        /// </summary>
        [Required]
        public override string MachineID { get; set; }

        /// <summary>
        /// Represents a machine's execution method for the specific job
        /// Default: 0
        /// Format: int with size of 11
        /// </summary>    
        [Required]
        public override int MethodNum { get; set; }

        /// <summary>
        /// Gets or Sets the method name by giving the methodnumber as parameter
        /// </summary>
        [Required]
        public override string MethodName { get; set; }

        /// <summary>
        /// Represents number of outputs that has been done for a job in a given machine.
        /// Join using JobID to MachineID and Segmentcount for specified machine for specified job.
        /// Default: 0
        /// Format: int with size of 11
        /// </summary>
        [Required]
        public override int OutputNum { get; set; }

        /// <summary>
        /// How many segments are involved in a job.
        /// Used by machine.
        /// Default: 0
        /// Format: int with size of 11
        /// </summary>
        [Required]
        public override int SegmentCount { get; set; }

        /// <summary>
        /// Segment number of a job for a machine when the event has occured.
        /// Default: 0
        /// Format: int with size of 11
        /// </summary>
        [Required]
        public override int SegmentNum { get; set; }
    }
}
