using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Taltevan.GoData.Entities.Model;

namespace Taltevan.GoData.Services.RepositoriesInterface
{
    /// <summary>
    /// Reads error event codes and sets segment counts on a job's events.
    /// </summary>
    public interface ISuRealTimeEventLogRepository : ISuBaseRepository<SuRealTimeEventLogMo>
    {
        /// <summary>
        /// This API would return the error status codes
        ///     1010 - Job Abort
        ///     1014 - Job Cancel Delete
        ///     1015 - Job Cancel Print
        /// </summary>
        /// <returns></returns>
        public Task<IEnumerable<int>> GetAllErrorRecords();

        /// <summary>
        ///     This API updates the Total Segment of all the records based on the
        ///     Job ID and Job Key that the user updated.
        /// </summary>
        /// <param name="jobID"></param>
        /// <param name="jobKey"></param>
        /// <param name="totalSegmentCount"></param>
        /// <returns></returns>
        public Task<bool> UpdateTotalSegment(string jobID, Guid jobKey, int totalSegmentCount);
    }
}
