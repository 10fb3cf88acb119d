/*
 * Chart model whose datasets carry one BackgroundColor string each.
 */
namespace Taltevan.GoData.Entities.Model.Components.Charts
{
    public class SuChartBarAndLineModel : SuBaseChartModel<SuDatasetBarAndLine>
    {
    }

}
