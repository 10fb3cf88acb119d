using Taltevan.GoData.Entities.Model.Base;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Taltevan.GoData.Entities.Model.PageViewingModel
{
    /// <summary>
    /// This model represents data model
    /// to be used by the JobEventCompleteList component.
    /// </summary>
    public class SuJobEventDetail : SuBaseRealTimeEvent
    {
        /// <summary>
        /// Gets or sets event description
        /// </summary>
        public string EventDescription { get; set; }
    }


}
