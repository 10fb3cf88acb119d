using Taltevan.GoData.Entities.Model.Base;

namespace Taltevan.GoData.Entities.ReportObjects
{
    /// <summary>
    /// JobStatus is a string here, while the table model stores it as an int.
    /// </summary>
    public class SuJobInfoLogsReport : SuBaseJobInfoEvent
    {
        /// <summary>
        /// Identifies the status of the new job. 
        /// </summary>
        public string JobStatus { get; set; }
    }
}
