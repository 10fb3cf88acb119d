/*
 * Holds two flags for a chart's axes: whether the axes and their grid lines are shown.
 */
namespace Taltevan.GoData.Entities.Model.Components.Charts
{
    public class SuAxes
    {
        #region Public Properties
        public bool ShowAxes { get; set; }

        public bool ShowGridLines { get; set; }
        #endregion Public Properties
    }
}
