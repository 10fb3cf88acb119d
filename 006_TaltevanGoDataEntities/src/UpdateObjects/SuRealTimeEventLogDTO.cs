using Newtonsoft.Json;
using Taltevan.GoData.Entities.Model.Base;
using System;
using System.ComponentModel.DataAnnotations;

namespace Taltevan.GoData.Entities.UpdateObjects
{
    /// <summary>
    /// EventID is a plain number, not the description navigation. EventLogID is re-declared with
    /// [Key], and LogStamp gets the dash-separated date converter for JSON.
    /// </summary>
    public class SuRealTimeEventLogDTO : SuBaseRealTimeEvent
    {
        /// <summary>
        /// EventID represents the Event status.
        /// This comes from the EventDescriptions table.
        /// PK in FK from EventDescriptions
        /// Format: int with size of 11
        /// </summary>
        public int EventID { get; set; }

        /// <summary>
        /// This represents the EventLogID of the RealTimeEventLogs table.
        /// Format: int with size of 11
        /// </summary>
        [Key]
        public override int EventLogID { get; set; }

        /// <summary>
        /// Gets or Sets the current time from the machine
        /// </summary>
        [JsonConverter(typeof(ModelBinders.Converters.SuCustomDateTimeConverter), "yyyy-MM-dd-HH-mm-ss")]
        public override DateTime LogStamp { get; set; }
    }

}
