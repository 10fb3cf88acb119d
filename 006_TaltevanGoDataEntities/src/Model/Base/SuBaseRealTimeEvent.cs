using System;

namespace Taltevan.GoData.Entities.Model.Base
{
    /// <summary>
    /// Base model to be used by DTO or non DB columns etc.
    /// </summary>
    public class SuBaseRealTimeEvent
    {
        /// <summary>
        /// This represents the EventLogID of the RealTimeEventLogs table.
        /// Format: int with size of 11
        /// </summary>
        public virtual int EventLogID { get; set; }

        /// <summary>
        /// This is represented by job name.
        /// Format: nvarchar with size of 250
        /// </summary>
        public virtual string JobID { get; set; }

        /// <summary>
        /// JobKey unique identifier for a job.
        /// Format: Guid
        /// </summary>
        public virtual Guid JobKey { get; set; }

        /// <summary>
        /// Gets or Sets the current time from the machine
        /// </summary>
        public virtual DateTime LogStamp { get; set; }

        /// <summary>
        /// Not virtual, unlike the other members, so derived models cannot re-annotate it. It is
        /// present on every subclass, including the table model and the DTOs, and it has no
        /// default, so it stays null until something assigns it.
        /// </summary>
        public string MachineErrorDescription { get; set; }

        /// <summary>
        /// MachineId identifies a machine in the given customer environment.
        /// Format: nvarchar with size of 50
        /// </summary>
        public virtual string MachineID { get; set; }

        /// <summary>
        /// Represents a machine's execution method for the specific job
        /// Default: 0
        /// Format: int with size of 11
        /// </summary>
        public virtual int MethodNum { get; set; }

        /// <summary>
        /// Gets or Sets the method name by giving the methodnumber as parameter
        /// </summary>    
        public virtual string MethodName { get; set; }

        /// <summary>
        /// Represents number of outputs that has been done for a job in a given machine.
        /// Join using JobID to MachineID and Segmentcount for specified machine for specified job.
        /// Default: 0
        /// Format: int with size of 11
        /// </summary>
        public virtual int OutputNum { get; set; }

        /// <summary>
        /// How many segments are involved in a job.
        /// Used by machine.
        /// Default: 0
        /// Format: int with size of 11
        /// </summary>
        public virtual int SegmentCount { get; set; }

        /// <summary>
        /// Segment number of a job for a machine when the event has occured.
        /// Default: 0
        /// Format: int with size of 11
        /// </summary>
        public virtual int SegmentNum { get; set; }
    }
}
