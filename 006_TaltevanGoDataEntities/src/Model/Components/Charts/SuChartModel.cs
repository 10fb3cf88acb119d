/*
 * Chart model whose datasets carry a list of background colours.
 */
namespace Taltevan.GoData.Entities.Model.Components.Charts
{
    public class SuChartModel : SuBaseChartModel<SuDataset>
    {
    }
}
