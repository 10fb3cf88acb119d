using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Taltevan.GoData.Entities.Extensions;
using Taltevan.GoData.Entities.Helpers;
using Taltevan.GoData.Entities.Model.Base;

namespace Taltevan.GoData.Entities.Model.PageViewingModel
{
    /// <summary>
    /// This model represents data model
    /// to be used by the JobTimeline component.
    /// </summary>
    public class SuJobTimeLineDataMo 
    {
        /// <summary>
        /// Gets or sets the job name
        /// </summary>
        public string JobName { get; set; }

        /// <summary>
        /// Gets or sets the LogDateTimeStamp
        /// </summary>
        public DateTime LogDateTimeStamp { get; set; }

        /// <summary>
        /// Gets or sets the AppName
        /// </summary>
        public string AppName { get; set; }

        /// <summary>
        /// Gets or sets the AppVersion
        /// </summary>
        public string AppVersion { get; set; }

        /// <summary>
        /// Gets or sets the MachineModel
        /// </summary>
        public string MachineModel { get; set; }

        /// <summary>
        /// Gets or sets the MachineID
        /// </summary>
        public string MachineID { get; set; }

        /// <summary>
        /// Gets or sets the JobKey
        /// </summary>
        public Guid JobKey { get; set; }

        /// <summary>
        /// Gets or sets the EventId
        /// </summary>
        public int eventID { get; set; }
    }
}
