/*
 * Dataset whose BackgroundColor is a list, starting with the single entry "transparent" on each
 * new instance.
 */
using System.Collections.Generic;

namespace Taltevan.GoData.Entities.Model.Components.Charts
{
    public class SuDataset : SuBaseDataSet
    {
        #region Public Properties
        public List<string> BackgroundColor { get; set; } = new List<string> { "transparent" };

        
        #endregion Public Properties
    }
}
