using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Taltevan.GoData.Data;
using Taltevan.GoData.Entities.Model;
using Taltevan.GoData.Entities.Model.ApiResponse;
using Taltevan.GoData.LoggerService;
using Taltevan.GoData.Services.RepositoriesInterface;

namespace Taltevan.GoData.Services.Repositories
{
    /// <summary>
    /// Repository for the real-time event log rows, built on the shared base that supplies the
    /// database context, logger and mapper.
    /// </summary>
    public class SuRealTimeEventLogRepository : SuBaseRepository<SuRealTimeEventLogMo>, ISuRealTimeEventLogRepository
    {

        public SuRealTimeEventLogRepository(SuGoDataDBContexts context, ISuLoggerManager logger, IMapper mapper) : base(context, logger, mapper)
        {

        }

        /// <summary>
        /// One page of all event log rows, oldest LogStamp first; null after a logged failure.
        /// </summary>
        public override async Task<SuPageResults<SuRealTimeEventLogMo>> GetAll(int pageNumber, int pageSize)
        {
            try
            {
                return await ExecutePagingResultAsync(_applicationDBContext.RealTimeEventLogs, pageNumber, pageSize,
                    new Entities.Helpers.SuOrderExpression<SuRealTimeEventLogMo>(p => p.LogStamp, isDescending: false));
            }
            catch (Exception ex)
            {
                _logger.LogError($"Failed to get all real time event logs: {ex.Message}");
                return null;
            }
        }

        /// <summary>
        /// This API would return the error status codes
        ///     1010 - Job Abort
        ///     1014 - Job Cancel Delete
        ///     1015 - Job Cancel Print
        /// </summary>
        /// <returns></returns>
        public async Task<IEnumerable<int>> GetAllErrorRecords()
        {
            try
            {
                // The projection runs before the filter, so only the EventID column is read and
                // the list holds one int per matching row, duplicates included.
                var result = await _applicationDBContext.RealTimeEventLogs
                                    .Select(a => a.EventID)
                                    .Where(x => x == 1010
                                    || x == 1014
                                    || x == 1015)
                                    .ToListAsync<int>();

                return result;
            }
            catch (Exception ex)
            {

                // Only the exception message is logged; callers get null rather than an empty list
                // and must check for it.
                _logger.LogError(string.Format("Failed to get all error records: {0}", ex.Message));
                // Null here means the query failed, while an empty list means no error events were
                // found.
                return null;
            }
        }

        /// <summary>
        ///     This API updates the Total Segment of all the records based on the
        ///     Job ID and Job Key that the user updated.
        /// </summary>
        /// <param name="jobID"></param>
        /// <param name="jobKey"></param>
        /// <param name="totalSegmentCount"></param>
        /// <returns></returns>
        public async Task<bool> UpdateTotalSegment(string jobID, Guid jobKey, int totalSegmentCount)
        {
            try
            {
                // Only events with an EventID above 1002 for this exact JobID and JobKey pair are
                // touched; lower event codes keep their segment count.
                var result = await _applicationDBContext.RealTimeEventLogs
                    .Where(f => f.JobID == jobID
                    && f.JobKey == jobKey
                    && f.EventID > 1002)
                    .ToListAsync<SuRealTimeEventLogMo>();

                // Every matching row gets the same count, and when nothing matches the method
                // still returns true.
                result.ForEach(a =>
                {
                    a.SegmentCount = totalSegmentCount;
                    // Rows are only marked as modified here; nothing reaches the database until
                    // the unit of work calls SaveChanges.
                    _applicationDBContext.Entry(a).State = EntityState.Modified;
                });

                // True means the rows were loaded and marked, not that they were saved.
                return true;
            }
            catch (Exception ex)
            {
                // A failed load is logged and reported as false, and no rows are marked.
                _logger.LogError(string.Format("Failed to update total segment error records: {0}", ex.Message));
                return false;
            }
        }
    }
}
