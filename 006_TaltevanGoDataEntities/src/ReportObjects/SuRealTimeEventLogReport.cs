using Newtonsoft.Json;
using Taltevan.GoData.Entities.Model.Base;

namespace Taltevan.GoData.Entities.ReportObjects
{
    /// <summary>
    /// EventID is a string here, while the table model stores it as an int.
    /// </summary>
    public class SuRealTimeEventLogReport : SuBaseRealTimeEvent
    {
        /// <summary>
        /// EventID represents the Event status.
        /// This comes from the EventDescriptions table.
        /// </summary>
        public string EventID { get; set; }
    }
}
