using System.Collections.Generic;

namespace Taltevan.GoData.Entities.Model.Components.Charts
{
    /// <summary>
    /// A chart: its datasets, of the dataset type that the chart kind uses.
    /// </summary>
    public class SuBaseChartModel<T> where T : SuBaseDataSet
    {
        #region Public Properties
        public List<T> Datasets { get; set; } = new List<T>();
        #endregion Public Properties
    }
}
