using System;

namespace Taltevan.GoData.Entities.Model.Components.Boxes
{
    /// <summary>
    /// Percent is a plain double, and this type enforces no range.
    /// </summary>
    public class SuProgressBoxModel : SuBoxModel
    {
        /// <summary>
        /// Gets or Sets Box Progress
        /// </summary>
        public double Percent { get; set; }

        /// <summary>
        /// Gets or Sets Box Title
        /// </summary>
        public string PercentDescription { get; set; }
    }
}
