using Taltevan.GoData.Entities.Model.Base;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace Taltevan.GoData.Entities.Model
{
    /// <summary>
    /// This model represents or contain details about data 
    /// Event Statuses.
    /// </summary>
    [Table("EventDescriptions")]
    public class SuEventDescriptionsMo
    {
        /// <summary>
        /// EventID represents the Event status.
        /// This comes from the EventDescriptions table.
        /// PK in FK from EventDescriptions
        /// Format: int with size of 11
        /// </summary>
        [Required]
        [Key]
        public int EventID { get; set; }

        /// <summary>
        /// Holds the description of event ID
        /// </summary>
        [Required]
        public string EventDesc { get; set; }

    }
}
