/*
 * Base chart dataset holding the numeric series plus line and point colours shared by both dataset
 * types, which differ only in how BackgroundColor is typed.
 */
using System.Collections.Generic;

namespace Taltevan.GoData.Entities.Model.Components.Charts
{
    public class SuBaseDataSet
    {
        #region Public Properties
        public string BorderColor { get; set; } = "#007bff";

        /// <summary>
        /// No initializer, so it stays null until set.
        /// </summary>
        public List<double> Data { get; set; }

        public bool Fill { get; set; }

        public string Label { get; set; } = string.Empty;

        public string PointBackgroundColor { get; set; } = "#007bff";

        public string PointBorderColor { get; set; } = "#007bff";

        public string PointHoverBackgroundColor { get; set; } = "#007bff";

        public string PointHoverBorderColor { get; set; } = "#007bff";
        #endregion Public Properties
    }
}
