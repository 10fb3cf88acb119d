using System.Collections.Generic;

namespace Taltevan.GoData.Entities.Model.Components.Cards
{
    /// <summary>
    /// This model represents Card Component to display on a user page
    /// </summary>
    public class SuCardModel
    {
        /// <summary>
        /// Gets or Sets Card Title
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Gets or Sets Card Body
        /// </summary>
        public string Body { get; set; }

        /// <summary>
        /// Gets or Sets Card Link
        /// </summary>
        public List<SuLinkModel> Links { get; set; }
    }
}
