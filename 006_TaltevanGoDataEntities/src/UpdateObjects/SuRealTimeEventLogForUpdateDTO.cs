using Newtonsoft.Json;
using Taltevan.GoData.Entities.Model.Base;
using System;

namespace Taltevan.GoData.Entities.UpdateObjects
{
    /// <summary>
    /// Same shape as SuRealTimeEventLogDTO but without the keyed EventLogID override, so the
    /// inherited EventLogID stays a plain value.
    /// </summary>
    public class SuRealTimeEventLogForUpdateDTO : SuBaseRealTimeEvent
    {
        /// <summary>
        /// EventID represents the Event status.
        /// This comes from the EventDescriptions table.
        /// PK in FK from EventDescriptions.
        /// Format: int with size of 11
        /// </summary>
        public int EventID { get; set; }

        /// <summary>
        /// Gets or Sets the current time from the machine
        /// </summary>
        [JsonConverter(typeof(ModelBinders.Converters.SuCustomDateTimeConverter), "yyyy-MM-dd-HH-mm-ss")]
        public override DateTime LogStamp { get; set; }
    }
}
