using Taltevan.GoData.Entities.Enums.Components;
using Taltevan.GoData.Entities.Extensions;

namespace Taltevan.GoData.Entities.Model.Components.Boxes
{
    /// <summary>
    /// This model represents Box Componenet to display on a user page
    /// </summary>
    public class SuBoxModel
    {
        #region Public Properties

        public string BackgroundColor { get; set; } = "bg-blue";

        public string Icon { get; set; } = "fa-info";

        /// <summary>
        /// Recomputed from Shadow on each read. Shadow defaults to the enum's zero value.
        /// </summary>
        public string ShadowText => SuEnumExtensions.GetDescription(Shadow);

        /// <summary>
        /// Gets or Sets Box Title
        /// </summary>
        public string Text { get; set; }

        public SuShadowType Shadow { get; set; }

        public string SubText { get; set; }

        #endregion Public Properties
    }
}
