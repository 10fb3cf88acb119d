/*
 * Reads job event log rows from the database context by joining each real-time event log with its
 * event description row on EventID and projecting the pair into a SuJobEventDetail. One method
 * returns an unpaged, sorted list limited to three event IDs. The other builds the join as a query
 * and passes it, with the caller's filter, page values and sort string, to the inherited paging
 * helper. Both use ascending LogStamp when the sort string is null or empty, and on any exception
 * they log its message and return null instead of rethrowing.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Taltevan.GoData.Data;
using Taltevan.GoData.Entities.Model.ApiResponse;
using Taltevan.GoData.Entities.Model.Base;
using Taltevan.GoData.Entities.Model.PageViewingModel;
using Taltevan.GoData.LoggerService;
using Taltevan.GoData.Services.RepositoriesInterface;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Taltevan.GoData.Services.Repositories
{
    public class SuJobEventDetailRepository : SuBaseRepository<SuJobEventDetail>, ISuJobEventDetailRepository
    {
        /// <summary>
        /// The methods below read _applicationDBContext and _logger, which come from the base class
        /// these arguments are passed to.
        /// </summary>
        public SuJobEventDetailRepository(SuGoDataDBContexts context, ISuLoggerManager logger, IMapper mapper)
                : base(context, logger, mapper)
        {
        }

        public override Task<SuPageResults<SuJobEventDetail>> GetAll(int pageNumber, int pageSize)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Get all Event Errors with a sorting param to sort event errors dynamically
        /// </summary>
        public async Task<IEnumerable<SuJobEventDetail>> GetAllEventErrors(string sortParam)
        {
            try
            {
                // Turning null into an empty string lets the single empty check in the OrderBy
                // call choose the default order for both cases.
                if (sortParam == null)
                    sortParam = "";

                // The Where runs before the join, so only event IDs 1010, 1014 and 1015 are
                // joined. Because this is an inner join, a log whose EventID has no description
                // row is dropped, and an EventID with two description rows yields two results. The
                // string passed to OrderBy is parsed by System.Linq.Dynamic.Core, so it must name
                // a SuJobEventDetail member with an optional direction, such as "JobID Desc". An
                // unknown name throws and ends up in the catch.
                var result = await _applicationDBContext.RealTimeEventLogs.Where(x => x.EventID == 1010 || x.EventID == 1014 || x.EventID == 1015).
                                                        Join(_applicationDBContext.EventDescription,
                                                            reallog => reallog.EventID,
                                                            eventD => eventD.EventID,
                                                            (reallog, eventD) => new SuJobEventDetail
                                                            {
                                                                EventLogID = reallog.EventLogID,
                                                                OutputNum = reallog.OutputNum,
                                                                SegmentNum = reallog.SegmentNum,
                                                                MethodNum = reallog.MethodNum,
                                                                EventDescription = eventD.EventDesc,
                                                                LogStamp = reallog.LogStamp,
                                                                SegmentCount = reallog.SegmentCount,
                                                                JobKey = reallog.JobKey,
                                                                JobID = reallog.JobID,
                                                                MachineID = reallog.MachineID,
                                                                MachineErrorDescription = reallog.MachineErrorDescription
                                                            }).OrderBy(sortParam == "" ? "LogStamp Asc" : sortParam).ToListAsync();

                return result;
            }
            catch (Exception ex)
            {
                //Logger Service
                _logger.LogError($"Failed to get all event errors : {ex.Message}");

                // Callers get null rather than an exception, so they must check for it before
                // enumerating.
                return null;
            }
        }

        /// <summary>
        /// Get all Job Event Details with a sorting param to sort dynamically
        /// </summary>
        public async Task<SuPageResults<SuJobEventDetail>> GetAllJobEventDetails(string sortParam, Expression<Func<SuJobEventDetail, bool>> filter, int pageNumber, int pageSize)
        {
            try
            {
                if (sortParam == null)
                    sortParam = "";

                // The query is only composed here and not executed, so the filter, sort and paging
                // can still be added to it in the database call. The filter is written against
                // SuJobEventDetail, so it can test only the projected fields.
                IQueryable<SuJobEventDetail> query = (from reallog in _applicationDBContext.RealTimeEventLogs
                                                      join eventD in _applicationDBContext.EventDescription on reallog.EventID equals eventD.EventID
                                                      select new SuJobEventDetail
                                                      {
                                                          EventLogID = reallog.EventLogID,
                                                          OutputNum = reallog.OutputNum,
                                                          SegmentNum = reallog.SegmentNum,
                                                          MethodNum = reallog.MethodNum,
                                                          EventDescription = eventD.EventDesc,
                                                          LogStamp = reallog.LogStamp,
                                                          MethodName = reallog.MethodName,
                                                          SegmentCount = reallog.SegmentCount,
                                                          JobKey = reallog.JobKey,
                                                          JobID = reallog.JobID,
                                                          MachineID = reallog.MachineID
                                                      });

                // An empty sortParam becomes "LogStamp Asc", the same default used for event
                // errors.
                var result = await ExecutePagingResultAsync(query, pageNumber, pageSize, sortParam == "" ? "LogStamp Asc" : sortParam, filter);

                return result;
            }
            catch (Exception ex)
            {
                //Logger Service
                _logger.LogError($"Failed to get real time event logs by job id: {ex.Message}");

                // A failure in the paging helper also reaches this catch, so callers get null in
                // that case too.
                return null;
            }
        }
    }
}
