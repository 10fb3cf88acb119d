using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Taltevan.GoData.Entities.Model.ChartModels
{
    /// <summary>
    /// This model represents data model
    /// to be used by the MachineRuntimeLineChart component.
    /// </summary>
    public class SuChartRuntimeMo
    {
        public string LegendDescription { get; set; }
        /// <summary>
        /// Labels and data are separate lists, and nothing here keeps their lengths or order
        /// aligned.
        /// </summary>
        public List<SuChartRuntimeLabelsMo> LabelsToDisplayXAxes { get; set; }
        public List<SuChartRuntimeDataMo> DatasToDisplayYAxes { get; set; }

    }
}
