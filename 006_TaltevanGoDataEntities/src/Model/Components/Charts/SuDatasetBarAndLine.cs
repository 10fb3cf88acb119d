/*
 * Dataset whose BackgroundColor is one string, "transparent" unless set.
 */
namespace Taltevan.GoData.Entities.Model.Components.Charts
{
    public class SuDatasetBarAndLine : SuBaseDataSet
    {
        #region Public Properties

        public string BackgroundColor { get; set; } = "transparent";

        #endregion Public Properties
    }
}
