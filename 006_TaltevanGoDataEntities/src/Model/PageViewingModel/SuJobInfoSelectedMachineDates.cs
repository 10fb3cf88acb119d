using System;

namespace Taltevan.GoData.Entities.Model.PageViewingModel
{
    /// <summary>
    /// This model represents user selected MachineId and corresponding start and end Dates
    /// to be used by the SummaryMachinePage page.
    /// </summary>
    public class SuJobInfoSelectedMachineDates
    {
        /// <summary>
        /// Gets or sets MachineID
        /// </summary>
        public string MachineID { get; set; }

        /// <summary>
        /// Gets or sets EndDate
        /// </summary>
        public DateTime EndDate { get; set; }

        /// <summary>
        /// Gets or sets StartDate
        /// </summary>
        public DateTime StartDate { get; set; }
    }
}
