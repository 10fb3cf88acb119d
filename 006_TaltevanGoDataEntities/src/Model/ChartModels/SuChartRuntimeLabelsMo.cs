using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Taltevan.GoData.Entities.Model.ChartModels
{
    /// <summary>
    /// This model represents data model
    /// to be used by the MachineRuntimeLineChart component.
    /// </summary>
    public class SuChartRuntimeLabelsMo
    {
        /// <summary>
        /// Stores the raw DateTime, and this type applies no display format.
        /// </summary>
        public DateTime DisplayDate { get; set; }
    }
}
