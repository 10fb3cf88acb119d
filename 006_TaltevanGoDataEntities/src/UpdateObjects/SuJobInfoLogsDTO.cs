using Taltevan.GoData.Entities.Model.Base;
using System.ComponentModel.DataAnnotations;

namespace Taltevan.GoData.Entities.UpdateObjects
{
    /// <summary>
    /// Adds JobStatus and re-declares JobEventID with [Key], so this DTO carries the row key,
    /// unlike the update DTO.
    /// </summary>
    public class SuJobInfoLogsDTO : SuBaseJobInfoEvent
    {
        /// <summary>
        /// JobEventID is the primary key for JobInfoLogs and is automatically incremented by 1.
        /// Format: int with size of 11
        /// </summary>
        [Key]
        public override int JobEventID { get; set; }

        /// <summary>
        /// Identifies the status of the new job. 
        /// Must be a number between 1 and 5.
        /// Irrelevant for post.
        /// Format: int with size of 2
        /// </summary>
        public int JobStatus { get; set; }


    }
}
