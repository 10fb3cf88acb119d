/*
 * Holds three job counts: all jobs, completed and incomplete, as independent settable integers.
 */
namespace Taltevan.GoData.Entities.Model.PageViewingModel
{
    public class SuJobStatusCount
    {
        public int TotalJobCompleted { get; set; }

        public int TotalJobCount { get; set; }

        public int TotalJobIncomplete { get; set; }
    }
}
