/*
 * Footer button on a timeline item; its Url opens in "_self" by default, and ButtonType starts as
 * Primary.
 */
using Taltevan.GoData.Entities.Enums;
using Taltevan.GoData.Entities.Extensions;
using System.ComponentModel.DataAnnotations;

namespace Taltevan.GoData.Entities.Model.Components.Timeline
{
    public class SuTimelineButton
    {
        #region Public Properties

        /// <summary>
        /// Recomputed from the enum's description on every read, so it always follows ButtonType.
        /// </summary>
        public string ButtonTypeText => SuEnumExtensions.GetDescription(ButtonType);

        public SuButtonType ButtonType { get; set; } = SuButtonType.Primary;

        public string Text { get; set; }

        public string Url { get; set; }

        public string UrlTarget { get; set; } = "_self";

        #endregion Public Properties
    }
}
