using Microsoft.AspNetCore.Identity;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Taltevan.GoData.Entities.Model.PageViewingModel
{
    /// <summary>
    /// This model represents data model
    /// to be used by the User entity
    /// </summary>
    public class SuUserAccounts : IdentityUser
    {
        /// <summary>
        /// Gets or sets the FirstName
        /// </summary>
        [PersonalData]
        [Column(TypeName = "nvarchar(50)")]
        public string FirstName { get; set; }

        /// <summary>
        /// Gets or sets the LastName
        /// </summary>
        [PersonalData]
        [Column(TypeName = "nvarchar(50)")]
        public string LastName { get; set; }

    }
}
