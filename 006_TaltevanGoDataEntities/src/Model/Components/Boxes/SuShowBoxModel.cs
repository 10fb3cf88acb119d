namespace Taltevan.GoData.Entities.Model.Components.Boxes
{
    public class SuShowBoxModel : SuBoxModel
    {
        /// <summary>
        /// Gets or Sets Box Link
        /// </summary>
        public string Link { get; set; }

        /// <summary>
        /// Neither Link nor LinkDescription has a default value.
        /// </summary>
        public string LinkDescription { get; set; }
    }
}
