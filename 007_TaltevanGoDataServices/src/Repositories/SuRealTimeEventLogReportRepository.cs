/*
 * Reads real-time event log rows joined to their event descriptions and returns them as report
 * objects, either as whole ordered lists or as pages. Every method builds the same inner join of
 * RealTimeEventLogs to EventDescription on EventID and projects each pair into a
 * SuRealTimeEventLogReport. It then narrows the rows by job id, machine id, job key or a log-stamp
 * window. List methods apply Where and OrderBy themselves and load the rows with ToListAsync,
 * while paged methods pass the projected query, an ascending LogStamp order and an optional filter
 * to the base class's ExecutePagingResultAsync. All methods catch any exception, log its message
 * and return null, so callers must treat null as failure, distinct from an empty result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Query;
using Microsoft.EntityFrameworkCore.Metadata.Internal;
using Taltevan.GoData.Data;
using Taltevan.GoData.Entities.Helpers;
using Taltevan.GoData.LoggerService;
using Taltevan.GoData.Entities.Model;
using Taltevan.GoData.Entities.Model.ApiResponse;
using Taltevan.GoData.Services.RepositoriesInterface;
using Taltevan.GoData.Entities.ReportObjects;

namespace Taltevan.GoData.Services.Repositories
{
    /// <summary>
    /// Repository for the event-log report; it adds query methods on top of SuBaseRepository and
    /// keeps no state of its own beyond what the base constructor stores.
    /// </summary>
    public class SuRealTimeEventLogReportRepository : SuBaseRepository<SuRealTimeEventLogReport>, ISuRealTimeEventLogReportRepository
    {
        /// <summary>
        /// Hands the context, logger and mapper to the base class; the methods below read them
        /// through _applicationDBContext and _logger.
        /// </summary>
        public SuRealTimeEventLogReportRepository(SuGoDataDBContexts context, ISuLoggerManager logger, IMapper mapper) : base(context, logger, mapper)
        {
        }

        /// <summary>
        /// Overrides the base paging method and returns every joined log row, one page at a time,
        /// oldest LogStamp first.
        /// </summary>
        public async override Task<SuPageResults<SuRealTimeEventLogReport>> GetAll(int pageNumber, int pageSize)
        {
            try
            {
                // An inner join, so a log row whose EventID has no matching description row is
                // left out of every result, and a log row matching two description rows appears
                // twice. The query is only composed here and is not sent to the database until
                // paging runs.
                var rtelogs = from reallog in _applicationDBContext.RealTimeEventLogs
                              join eventD in _applicationDBContext.EventDescription
                              on reallog.EventID equals eventD.EventID
                              select new SuRealTimeEventLogReport()
                              {
                                  // EventID on the report is filled from eventD.EventDesc, not
                                  // from the log's own EventID, so callers see the description
                                  // text in that field.
                                  EventLogID = reallog.EventLogID,
                                  JobID = reallog.JobID,
                                  MachineID = reallog.MachineID,
                                  OutputNum = reallog.OutputNum,
                                  SegmentNum = reallog.SegmentNum,
                                  MethodNum = reallog.MethodNum,
                                  EventID = eventD.EventDesc,
                                  LogStamp = reallog.LogStamp,
                                  SegmentCount = reallog.SegmentCount,
                                  JobKey = reallog.JobKey
                              };
                // A null filter means no Where is applied, so the whole joined set is paged. Rows
                // that share a LogStamp have no second sort key, so their order within and across
                // pages is not fixed.
                return await ExecutePagingResultAsync(rtelogs, pageNumber, pageSize, new SuOrderExpression<SuRealTimeEventLogReport>(p => p.LogStamp, isDescending : false) ,null);
            }
            catch (Exception ex)
            {
                _logger.LogError($"Failed to get all real time event logs: {ex.Message}");
                // Failure is reported only through the log; the caller receives null instead of an
                // exception or an empty page.
                return null;
            }
        }

        /// <summary>
        /// Returns all rows for one job id as a single list with no paging, so a job with many
        /// events loads them all into memory.
        /// </summary>
        public async Task<IEnumerable<SuRealTimeEventLogReport>> GetDetailEventLogByJobID(string jobID)
        {
            try
            {
                // The same projection is repeated in each method, so a field added to the report
                // must be mapped in every copy.
                var rtelogs = from reallog in _applicationDBContext.RealTimeEventLogs
                              join eventD in _applicationDBContext.EventDescription
                              on reallog.EventID equals eventD.EventID
                              select new SuRealTimeEventLogReport()
                              {
                                  EventLogID = reallog.EventLogID,
                                  JobID = reallog.JobID,
                                  MachineID = reallog.MachineID,
                                  OutputNum = reallog.OutputNum,
                                  SegmentNum = reallog.SegmentNum,
                                  MethodNum = reallog.MethodNum,
                                  EventID = eventD.EventDesc,
                                  LogStamp = reallog.LogStamp,
                                  SegmentCount = reallog.SegmentCount,
                                  JobKey = reallog.JobKey
                              };

                // Where and OrderBy are composed on the projected query before ToListAsync, so
                // filtering and sorting run in the database. For an id with no rows, this returns
                // an empty list, not null.
                return await rtelogs.Where(p => p.JobID == jobID).OrderBy(p => p.LogStamp).ToListAsync();
            }
            catch (Exception ex)
            {
                // Only ex.Message is logged, so the stack trace and inner exceptions are lost at
                // this point.
                _logger.LogError($"Failed to get real time event logs by job id: {ex.Message}");
                return null;
            }
        }

        /// <summary>
        /// Like GetDetailEventLogByJobID, but also limited to a window of log stamps.
        /// </summary>
        public async Task<IEnumerable<SuRealTimeEventLogReport>> GetDetailEventLogByJobIDAndLogStamp(string jobId, DateTime logStampStart, DateTime logStampEnd)
        {
            try
            {
                var rtelogs = from reallog in _applicationDBContext.RealTimeEventLogs
                              join eventD in _applicationDBContext.EventDescription
                              on reallog.EventID equals eventD.EventID
                              select new SuRealTimeEventLogReport()
                              {
                                  EventLogID = reallog.EventLogID,
                                  JobID = reallog.JobID,
                                  MachineID = reallog.MachineID,
                                  OutputNum = reallog.OutputNum,
                                  SegmentNum = reallog.SegmentNum,
                                  MethodNum = reallog.MethodNum,
                                  EventID = eventD.EventDesc,
                                  LogStamp = reallog.LogStamp,
                                  SegmentCount = reallog.SegmentCount,
                                  JobKey = reallog.JobKey

                              };

                // Both bounds are inclusive. With a start of 08:00 and an end of 09:00, a row
                // stamped exactly 09:00 is returned. If the start is later than the end, no row
                // can pass and the result is an empty list.
                return await rtelogs.Where(p => p.LogStamp >= logStampStart && p.LogStamp <= logStampEnd && p.JobID == jobId).OrderBy(p => p.LogStamp).ToListAsync();
            }
            catch (Exception ex)
            {
                _logger.LogError($"Failed to get real time event logs by log stamp and job id: {ex.Message}");
                return null;
            }
        }

        /// <summary>
        /// Narrows one job's events to a single machine and returns them unpaged, oldest first.
        /// </summary>
        public async Task<IEnumerable<SuRealTimeEventLogReport>> GetDetailEventLogByJobIDAndMachineID(string jobID, string machineID)
        {
            try
            {
                var rtelogs = from reallog in _applicationDBContext.RealTimeEventLogs
                              join eventD in _applicationDBContext.EventDescription
                              on reallog.EventID equals eventD.EventID
                              select new SuRealTimeEventLogReport()
                              {
                                  EventLogID = reallog.EventLogID,
                                  JobID = reallog.JobID,
                                  MachineID = reallog.MachineID,
                                  OutputNum = reallog.OutputNum,
                                  SegmentNum = reallog.SegmentNum,
                                  MethodNum = reallog.MethodNum,
                                  EventID = eventD.EventDesc,
                                  LogStamp = reallog.LogStamp,
                                  SegmentCount = reallog.SegmentCount,
                                  JobKey = reallog.JobKey
                              };

                // Both conditions must hold, so a row from the same job on another machine is
                // excluded.
                return await rtelogs.Where(p => p.JobID == jobID && p.MachineID == machineID).OrderBy(p => p.LogStamp).ToListAsync(); ;
            }
            catch (Exception ex)
            {
                _logger.LogError($"Failed to get real time event logs by job id and machine id: {ex.Message}");
                return null;
            }
        }

        /// <summary>
        /// The narrowest list query, combining job id, machine id and an inclusive stamp window.
        /// </summary>
        public async Task<IEnumerable<SuRealTimeEventLogReport>> GetDetailEventLogByJobIdMachineIdAndLogStamp(string jobId, string machineID, DateTime logStampStart, DateTime logStampEnd)
        {
            try 
            {
                var rtelogs = from reallog in _applicationDBContext.RealTimeEventLogs
                              join eventD in _applicationDBContext.EventDescription
                              on reallog.EventID equals eventD.EventID
                              select new SuRealTimeEventLogReport()
                              {
                                  EventLogID = reallog.EventLogID,
                                  JobID = reallog.JobID,
                                  MachineID = reallog.MachineID,
                                  OutputNum = reallog.OutputNum,
                                  SegmentNum = reallog.SegmentNum,
                                  MethodNum = reallog.MethodNum,
                                  EventID = eventD.EventDesc,
                                  LogStamp = reallog.LogStamp,
                                  SegmentCount = reallog.SegmentCount,
                                  JobKey = reallog.JobKey
                              };

                // All four conditions are joined with &&, so an empty window, an unknown job or an
                // unknown machine each give an empty list.
                return await rtelogs.Where(p =>p.LogStamp >= logStampStart && p.LogStamp <= logStampEnd && p.JobID == jobId && p.MachineID == machineID).OrderBy(p => p.LogStamp).ToListAsync();                                          
            } 
            catch (Exception ex)
            {
                _logger.LogError($"Failed to get real time event logs by log stamp, jobid and machine id: {ex.Message}");
                return null;
            }
        }

        /// <summary>
        /// Selects by the job's Guid key instead of its string id and returns the rows unpaged.
        /// </summary>
        public async Task<IEnumerable<SuRealTimeEventLogReport>> GetDetailEventLogByJobKey(Guid jobKey)
        {
            try
            {
                var rtelogs = from reallog in _applicationDBContext.RealTimeEventLogs
                              join eventD in _applicationDBContext.EventDescription
                              on reallog.EventID equals eventD.EventID
                              select new SuRealTimeEventLogReport()
                              {
                                  EventLogID = reallog.EventLogID,
                                  JobID = reallog.JobID,
                                  MachineID = reallog.MachineID,
                                  OutputNum = reallog.OutputNum,
                                  SegmentNum = reallog.SegmentNum,
                                  MethodNum = reallog.MethodNum,
                                  EventID = eventD.EventDesc,
                                  LogStamp = reallog.LogStamp,
                                  SegmentCount = reallog.SegmentCount,
                                  JobKey = reallog.JobKey
                              };

                // Guid.Empty is compared like any other value, so it only matches rows whose
                // JobKey is stored as that value.
                return await rtelogs.Where(p => p.JobKey == jobKey).OrderBy(p => p.LogStamp).ToListAsync();
            }
            catch(Exception ex)
            {
                _logger.LogError($"Failed to get real time event logs by jobkey : {ex.Message}");
                return null;
            }
        }

        /// <summary>
        /// Takes only a job key. The filter below is the same as GetDetailEventLogByJobKey's, so
        /// for the same key both methods return the same rows.
        /// </summary>
        public async Task<IEnumerable<SuRealTimeEventLogReport>> GetDetailEventLogByJobKeyAndEventDetailKey(Guid jobKey)
        {
            try
            {
                var rtelogs = from reallog in _applicationDBContext.RealTimeEventLogs
                              join eventD in _applicationDBContext.EventDescription
                              on reallog.EventID equals eventD.EventID
                              select new SuRealTimeEventLogReport()
                              {
                                  EventLogID = reallog.EventLogID,
                                  JobID = reallog.JobID,
                                  MachineID = reallog.MachineID,
                                  OutputNum = reallog.OutputNum,
                                  SegmentNum = reallog.SegmentNum,
                                  MethodNum = reallog.MethodNum,
                                  EventID = eventD.EventDesc,
                                  LogStamp = reallog.LogStamp,
                                  SegmentCount = reallog.SegmentCount,
                                  JobKey = reallog.JobKey
                              };

                // Only JobKey is tested here, and no other column narrows the result.
                return await rtelogs.Where(p => p.JobKey == jobKey).OrderBy(p => p.LogStamp).ToListAsync();
            }
            catch (Exception ex)
            {
                // The message text differs from GetDetailEventLogByJobKey's, which lets logs show
                // which of the two methods failed.
                _logger.LogError($"Failed to get real time event logs by jobkey and eventdetailkey: {ex.Message}");
                return null;
            }
        }

        /// <summary>
        /// Paged counterpart for a stamp window across all jobs and machines.
        /// </summary>
        public async Task<SuPageResults<SuRealTimeEventLogReport>> GetDetailEventLogByLogStamp(DateTime logStampStart, DateTime logStampEnd, int pageNumber, int pageSize)
        {
            try
            {
                var rtelogs = from reallog in _applicationDBContext.RealTimeEventLogs
                              join eventD in _applicationDBContext.EventDescription
                              on reallog.EventID equals eventD.EventID
                              select new SuRealTimeEventLogReport()
                              {
                                  EventLogID = reallog.EventLogID,
                                  JobID = reallog.JobID,
                                  MachineID = reallog.MachineID,
                                  OutputNum = reallog.OutputNum,
                                  SegmentNum = reallog.SegmentNum,
                                  MethodNum = reallog.MethodNum,
                                  EventID = eventD.EventDesc,
                                  LogStamp = reallog.LogStamp,
                                  SegmentCount = reallog.SegmentCount,
                                  JobKey = reallog.JobKey
                              };
                // The window is passed as the helper's filter argument instead of being applied
                // with Where beforehand, so the base class applies it together with the ascending
                // LogStamp order and the page bounds. Both ends are inclusive, as in the list
                // methods.
                return await ExecutePagingResultAsync(rtelogs, pageNumber, pageSize, new SuOrderExpression<SuRealTimeEventLogReport>(p => p.LogStamp, isDescending: false), p => p.LogStamp >= logStampStart && p.LogStamp <= logStampEnd);
            }
            catch (Exception ex)
            {
                _logger.LogError($"Failed to get real time event logs by log stamp: {ex.Message}");
                return null;
            }
        }

        /// <summary>
        /// Returns one machine's events across all jobs, one page at a time.
        /// </summary>
        public async Task<SuPageResults<SuRealTimeEventLogReport>> GetDetailEventLogByMachineID(string machineID, int pageNumber, int pageSize)
        {
            try
            {
                var rtelogs = from reallog in _applicationDBContext.RealTimeEventLogs
                              join eventD in _applicationDBContext.EventDescription
                              on reallog.EventID equals eventD.EventID
                              select new SuRealTimeEventLogReport()
                              {
                                  EventLogID = reallog.EventLogID,
                                  JobID = reallog.JobID,
                                  MachineID = reallog.MachineID,
                                  OutputNum = reallog.OutputNum,
                                  SegmentNum = reallog.SegmentNum,
                                  MethodNum = reallog.MethodNum,
                                  EventID = eventD.EventDesc,
                                  LogStamp = reallog.LogStamp,
                                  SegmentCount = reallog.SegmentCount,
                                  JobKey = reallog.JobKey
                              };
                // Only MachineID is passed as the filter, so the pages run through that machine's
                // whole history in LogStamp order.
                return await ExecutePagingResultAsync(rtelogs, pageNumber, pageSize, new SuOrderExpression<SuRealTimeEventLogReport>(p => p.LogStamp, isDescending: false), p => p.MachineID == machineID);
            }
            catch (Exception ex)
            {
                _logger.LogError($"Failed to get real time event logs by machine id: {ex.Message}");
                return null;
            }
        }

        /// <summary>
        /// Paged form of a machine query limited to an inclusive stamp window.
        /// </summary>
        public async Task<SuPageResults<SuRealTimeEventLogReport>> GetDetailEventLogByMachineIDAndLogStamp(string machineID, DateTime logStampStart, DateTime logStampEnd, int pageNumber, int pageSize)
        {
            try
            {
                var rtelogs = from reallog in _applicationDBContext.RealTimeEventLogs
                              join eventD in _applicationDBContext.EventDescription
                              on reallog.EventID equals eventD.EventID
                              select new SuRealTimeEventLogReport()
                              {
                                  EventLogID = reallog.EventLogID,
                                  JobID = reallog.JobID,
                                  MachineID = reallog.MachineID,
                                  OutputNum = reallog.OutputNum,
                                  SegmentNum = reallog.SegmentNum,
                                  MethodNum = reallog.MethodNum,
                                  EventID = eventD.EventDesc,
                                  LogStamp = reallog.LogStamp,
                                  SegmentCount = reallog.SegmentCount,
                                  JobKey = reallog.JobKey
                              };
                // The stamp bounds and the machine match are combined into one predicate for the
                // helper, so a row must meet all three conditions to count toward any page.
                return await ExecutePagingResultAsync(rtelogs, pageNumber, pageSize, new SuOrderExpression<SuRealTimeEventLogReport>(p => p.LogStamp, isDescending: false), p => p.LogStamp >= logStampStart && p.LogStamp <= logStampEnd && p.MachineID == machineID);
            }
            catch (Exception ex)
            {
                _logger.LogError($"Failed to get real time event logs by log stamp and machine id: {ex.Message}");
                return null;
            }
        }
    }
}
