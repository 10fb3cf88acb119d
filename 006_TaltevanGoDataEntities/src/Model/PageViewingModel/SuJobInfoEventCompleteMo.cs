using Taltevan.GoData.Entities.Model.Base;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Taltevan.GoData.Entities.Model.PageViewingModel
{
    /// <summary>
    /// This model represents joined table data model of
    /// JobInfoLogs and JobStatusDesc.
    /// </summary>
    public class SuJobInfoEventCompleteMo : SuBaseJobInfoEvent
    {
        /// <summary>
        /// Gets or sets the job status description
        /// </summary>
        public string JobStatusDescription { get; set; }

        /// <summary>
        /// Gets the total hours of a particular job from starting to end
        /// </summary>
        public double TotalJobTime 
        { 
            get 
            {
                // Returns 0 when EndDate is null or StartDate is default(DateTime). Example: 08:00
                // to 10:30 gives 2.5, rounded to four decimals.
                return (this.EndDate != null && this.StartDate != new DateTime()) ? 
                       Math.Round(((DateTime)this.EndDate - this.StartDate).TotalHours, 4) : 0;
            } 
        }
    }    
}
