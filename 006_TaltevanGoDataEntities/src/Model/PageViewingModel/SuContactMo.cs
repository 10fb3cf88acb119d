/*
 * Contact form data: sender email and name plus subject and message text, all plain strings with
 * no validation attributes.
 */
using Taltevan.GoData.Entities.Model.Base;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Taltevan.GoData.Entities.Model.PageViewingModel
{
    public class SuContactMo
    {
        public string Email { get; set; }
        public string Name { get; set; }
        public string Subject { get; set; }
        public string Message { get; set; }
    }
}
