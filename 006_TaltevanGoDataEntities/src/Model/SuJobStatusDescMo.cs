using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Taltevan.GoData.Entities.Model
{
    /// <summary>
    /// Lookup table that SuJobInfoLogsMo.JobStatus references through its JobDesc navigation.
    /// </summary>
    [Table("JobStatusDesc")]
    public class SuJobStatusDescMo
    {
        /// <summary>
        /// JobStatus represents the Job status.
        /// Format: int with size of 2
        /// </summary>
        [Key]
        public int JobStatus { get; set; }

        /// <summary>
        /// Holds the description of the job status
        /// </summary>
        [Required]
        public string JobStatusDescription { get; set; }
    }
}
