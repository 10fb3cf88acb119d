using System;
using System.ComponentModel.DataAnnotations;

namespace Taltevan.GoData.Entities.Model.Base
{
    /// <summary>
    /// Base model to be used by DTO or non DB columns etc.
    /// </summary>
    public class SuBaseJobInfoEvent
    {
        /// <summary>
        /// JobEventID is the primary key for JobInfoLogs and is automatically incremented by 1.
        /// Format: int with size of 11
        /// </summary>
        public virtual int JobEventID { get; set; }

        /// <summary>
        /// Name of the Job / Project that represents a print status.
        /// Format: string with length of 250
        /// </summary>
        public virtual string JobName { get; set; }

        /// <summary>
        /// Members are virtual so derived models can re-declare them with their own attributes.
        /// </summary>
        public virtual double CopiesPerJob { get; set; }

        /// <summary>
        /// When the Job excution has ended.
        /// Format: datetime
        /// </summary>
        public virtual DateTime? EndDate { get; set; }

        /// <summary>
        /// Name of the material MediaFrontEnd.
        /// Format: nvarchar with size of 50
        /// </summary>
        public virtual string MaterialName { get; set; }

        public virtual double MaterialThickness { get; set; }

        public virtual double NumberOfJobs { get; set; }

        /// <summary>
        /// Starting time of the job to MTC.
        /// Format: datetime
        /// </summary>
        public virtual DateTime StartDate { get; set; }

        /// <summary>
        /// The unit for the size parameters.
        /// "cm" or "inch"
        /// Format: nvarchar with length 10
        /// </summary>
        public virtual string Unit { get; set; }

        /// <summary>
        /// These four sizes are in the unit named by Unit.
        /// </summary>
        public virtual double HorizontalCopySize { get; set; }

        public virtual double HorizontalJobSize { get; set; }

        public virtual double VerticalCopySize { get; set; }

        public virtual double VerticalJobSize { get; set; }

        /// <summary>
        /// Identifies the application name for the specific job.
        /// Format: nvarchar with size of 50
        /// </summary>
        public virtual string AppName { get; set; }

        /// <summary>
        /// Identifies the application version of the concerned application.
        /// Format: nvarchar with size of 50
        /// </summary>
        public virtual string AppVersion { get; set; }

        /// <summary>
        /// MachineFirmwareID identifies or represent the machine firmware
        /// that is included in the job.
        /// Format: nvarchar with size of 50
        /// </summary>
        public virtual string MachineFirmwareID { get; set; }

        /// <summary>
        /// MachineModel identifies the model of the machine
        /// that is being part of the job.
        /// Format: nvarchar with size of 50
        /// </summary>
        public virtual string MachineModel { get; set; }

        /// <summary>
        /// MachineRomRevision represents the machine RomRevision
        /// that is used in the specific job.
        /// Format: nvarchar with size of 50
        /// </summary>
        public virtual string MachineRomRevision { get; set; }

        /// <summary>
        /// MachineId identifies a machine in the given customer environment.
        /// Format: nvarchar with size of 50
        /// </summary>
        public virtual string MachineID { get; set; }

        /// <summary>
        /// JobKey is automatically set from the machine,
        /// and is a unique identifier for the job that is executed.
        /// Format: Guid
        /// </summary>
        [Key]
        public virtual Guid JobKey { get; set; }

        /// <summary>
        /// Not virtual, unlike the other members, so every subclass inherits it unchanged.
        /// </summary>
        public int TotalOutputJobCompleted { get; set; }
    }
}
