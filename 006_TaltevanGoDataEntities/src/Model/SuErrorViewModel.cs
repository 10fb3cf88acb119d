/*
 * Carries a request id for error display.
 */
namespace Taltevan.GoData.Entities.Model
{
    public class SuErrorViewModel
    {
        public string RequestId { get; set; }
        /// <summary>
        /// False when RequestId is null or empty.
        /// </summary>
        public bool ShowRequestId => !string.IsNullOrEmpty(RequestId);
    }
}
