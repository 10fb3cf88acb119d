using System.ComponentModel;
using System.Text.Json;

namespace Taltevan.GoData.Entities.Model.ApiResponse
{
    /// <summary>
    /// Response structure for errors.
    /// Propagation of failed requests are to be returned to client in this way.
    /// </summary>
    [Description("Represents error response received")]
    public class SuErrorResponse
    {
        /// <summary>
        /// Status of HTTP response based on RFC 2616
        /// </summary>
        [Description("Http status code")]
        public int ErrorCode { get; set; }

        /// <summary>
        /// Status message about error encountered during the request process.
        /// </summary>
        [Description("Sttus message about the error")]
        public string Message { get; set; }

        /// <summary>
        /// Return a json representation of SuErrorResponse received.
        /// </summary>
        public override string ToString()
        {
            // Uses System.Text.Json with default options, so names keep their declared casing, for
            // example {"ErrorCode":404,"Message":"Not found"}.
            return JsonSerializer.Serialize(this);
        }
    }
}
