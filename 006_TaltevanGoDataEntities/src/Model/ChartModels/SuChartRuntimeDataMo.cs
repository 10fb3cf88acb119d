using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Taltevan.GoData.Entities.Model.ChartModels
{
    /// <summary>
    /// This model represents data model
    /// to be used by the MachineRuntimeLineChart component.
    /// </summary>
    public class SuChartRuntimeDataMo
    {
        /// <summary>
        /// Pairs a TotalHours value with the DataDate it belongs to.
        /// </summary>
        public Double TotalHours { get; set; }

        public DateTime DataDate { get; set; }
    }
}
