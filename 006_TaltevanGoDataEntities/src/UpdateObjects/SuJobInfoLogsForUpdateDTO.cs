using Taltevan.GoData.Entities.Model.Base;

namespace Taltevan.GoData.Entities.UpdateObjects
{
    /// <summary>
    /// Omits the keyed JobEventID override, so the inherited JobEventID stays unannotated.
    /// </summary>
    public class SuJobInfoLogsForUpdateDTO : SuBaseJobInfoEvent
    {
        /// <summary>
        /// Identifies the status of the new job. 
        /// Must be a number between 1 and 5.
        /// Irrelevant for post.
        /// Format: int with size of 2
        /// </summary>
        public int JobStatus { get; set; }
    }
}
