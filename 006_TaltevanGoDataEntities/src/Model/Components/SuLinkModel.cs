/*
 * Plain link data: a URL, the target to open it in, and its display text.
 */
using Taltevan.GoData.Entities.Model.ApiResponse;
using System.ComponentModel.DataAnnotations;

namespace Taltevan.GoData.Entities.Model.Components
{
    public class SuLinkModel
    {
        public string Url { get; set; }

        public string Target { get; set; }

        public string Text { get; set; }
    }
}
