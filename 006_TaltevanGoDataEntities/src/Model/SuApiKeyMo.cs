using Taltevan.GoData.Entities.Model.Base;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Taltevan.GoData.Entities.Model
{
    /// <summary>
    /// Contains the api key Model.
    /// This is used to retrieved and pubish api key details.
    /// </summary>
    [Table("APIKeys")]
    public class SuApiKeyMo
    {
        /// <summary>
        /// An int is never null, so [Required] here cannot fail validation.
        /// </summary>
        [Key]
        [Required]
        public int Id { get; set; }

        public string LicenseModel { get; set; }

        public string Owner { get; set; }

        public string Email { get; set; }

        /// <summary>
        /// Key is a plain string, and this model applies no format or length rule.
        /// </summary>
        public string Key { get; set; }

        public DateTime Created { get; set; }
    }
}
