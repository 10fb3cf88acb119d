/*
 * Serves paged reads of real-time event log rows, each paired with the text of its event
 * description, for export. Every public method builds the same inner join of RealTimeEventLogs
 * with EventDescription on EventID and projects each pair into a SuBaseJobDetailExport. It then
 * hands that query, the page number and size, a LogStamp ordering and a filter to the inherited
 * ExecutePagingResultAsync. The nine methods differ only in the filter expression they pass, and
 * they share the inherited _applicationDBContext and _logger. None depends on another being called
 * first, and each one, on any exception, logs the message and returns null instead of a page.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Taltevan.GoData.Data;
using Taltevan.GoData.Entities.ExportDataModel;
using Taltevan.GoData.Entities.Helpers;
using Taltevan.GoData.Entities.Model;
using Taltevan.GoData.Entities.Model.ApiResponse;
using Taltevan.GoData.LoggerService;
using Taltevan.GoData.Services.RepositoriesInterface;

namespace Taltevan.GoData.Services.Repositories
{
    /// <summary>
    /// Fixes the base repository's row type to SuBaseJobDetailExport, so every query here must end
    /// in that projected shape rather than a table entity.
    /// </summary>
    public class SuJobDetailExportRepository : SuBaseRepository<SuBaseJobDetailExport>, ISuJobDetailExportRepository
    {
        /// <summary>
        /// The class declares no fields; the context, logger and mapper go to the base constructor.
        /// The _applicationDBContext and _logger used below are inherited, not declared here.
        /// </summary>
        public SuJobDetailExportRepository(SuGoDataDBContexts context, ISuLoggerManager logger, IMapper mapper) : base(context, logger, mapper)
        {
        }

        /// <summary>
        /// Overrides the base GetAll so that each page holds joined rows that carry their event
        /// description. The page number and size pass through unchanged, so their range rules are
        /// whatever ExecutePagingResultAsync enforces.
        /// </summary>
        public override async Task<SuPageResults<SuBaseJobDetailExport>> GetAll(int pageNumber, int pageSize)
        {
            // The try also covers the awaited paging call. Because a LINQ query is deferred,
            // database errors surface during that call, inside this block, not while data is being
            // built.
            try
            {
                // This is an inner join, so a log whose EventID has no EventDescription row is
                // left out of every result. An EventID with several description rows yields one
                // output row per description. Building the query sends nothing to the database
                // yet.
                var data = (from reallog in _applicationDBContext.RealTimeEventLogs
                            join eventD in _applicationDBContext.EventDescription on reallog.EventID equals eventD.EventID
                            select new SuBaseJobDetailExport
                            {
                                // Ten values come from the log row and only EventDesc comes from
                                // the description. The ordering and every filter in this class
                                // name these projected properties, so renaming one here means
                                // changing them as well.
                                EventLogID = reallog.EventLogID,
                                JobID = reallog.JobID,
                                MachineID = reallog.MachineID,
                                OutputNum = reallog.OutputNum,
                                SegmentNum = reallog.SegmentNum,
                                MethodNum = reallog.MethodNum,
                                EventDescription = eventD.EventDesc,
                                LogStamp = reallog.LogStamp,
                                SegmentCount = reallog.SegmentCount,
                                JobKey = reallog.JobKey,
                                EventID = reallog.EventID
                            });
                // Oldest first, by LogStamp, as the false flag asks. The null
                // predicate means no filter, so this pages over every joined log row.
                return await ExecutePagingResultAsync(data, pageNumber, pageSize, new SuOrderExpression<SuBaseJobDetailExport>(p => p.LogStamp, false), null);
            }
            catch (Exception e)
            {
                // Only e.Message is written; the exception type and stack trace do not appear in
                // this entry.
                _logger.LogError($"Failed to get all real time event logs: {e.Message}");
                // Failure is signalled by null rather than an empty page, so callers must check
                // for null before reading the results.
                return null;
            }
        }

        /// <summary>
        /// Logs for one job, oldest first. JobID is compared as an exact string match.
        /// </summary>
        public async Task<SuPageResults<SuBaseJobDetailExport>> GetDetailEventLogByJobID(string jobID, int pageNumber, int pageSize)
        {
            try
            {
                // This is the same join and projection as in GetAll. A change to the exported
                // columns has to be repeated in all nine copies, or the lookups will export
                // different shapes.
                var data = (from reallog in _applicationDBContext.RealTimeEventLogs
                            join eventD in _applicationDBContext.EventDescription on reallog.EventID equals eventD.EventID
                            select new SuBaseJobDetailExport
                            {
                                EventLogID = reallog.EventLogID,
                                JobID = reallog.JobID,
                                MachineID = reallog.MachineID,
                                OutputNum = reallog.OutputNum,
                                SegmentNum = reallog.SegmentNum,
                                MethodNum = reallog.MethodNum,
                                EventDescription = eventD.EventDesc,
                                LogStamp = reallog.LogStamp,
                                SegmentCount = reallog.SegmentCount,
                                JobKey = reallog.JobKey,
                                EventID = reallog.EventID
                            });
                // The cast makes the lambda an expression tree, not a compiled delegate, which a
                // bare var could not infer. The filter runs on the projected rows, so it tests the
                // log's JobID after the join. jobID is captured, so each call filters on its own
                // argument.
                var predicate = (Expression<Func<SuBaseJobDetailExport, bool>>)(p => p.JobID == jobID);
                // The ordering matches GetAll, so pages for one job come in the same LogStamp
                // order as the full listing.
                return await ExecutePagingResultAsync(data, pageNumber, pageSize, new SuOrderExpression<SuBaseJobDetailExport>(p => p.LogStamp, false), predicate);
            }
            catch (Exception e)
            {
                // The text names the lookup, which is the only way to tell in the log which method
                // failed, since every method returns the same null.
                _logger.LogError($"Failed to get real time event logs by job id: {e.Message}");
                return null;
            }
        }

        /// <summary>
        /// Logs for one job within a time range, oldest first. All three conditions must hold for a
        /// row to match.
        /// </summary>
        public async Task<SuPageResults<SuBaseJobDetailExport>> GetDetailEventLogByJobIDAndLogStamp(string jobId, DateTime logStampStart, DateTime logStampEnd, int pageNumber, int pageSize)
        {
            try
            {
                var data = (from reallog in _applicationDBContext.RealTimeEventLogs
                            join eventD in _applicationDBContext.EventDescription on reallog.EventID equals eventD.EventID
                            select new SuBaseJobDetailExport
                            {
                                EventLogID = reallog.EventLogID,
                                JobID = reallog.JobID,
                                MachineID = reallog.MachineID,
                                OutputNum = reallog.OutputNum,
                                SegmentNum = reallog.SegmentNum,
                                MethodNum = reallog.MethodNum,
                                EventDescription = eventD.EventDesc,
                                LogStamp = reallog.LogStamp,
                                SegmentCount = reallog.SegmentCount,
                                JobKey = reallog.JobKey,
                                EventID = reallog.EventID
                            });
                // Both bounds are inclusive, so with start 08:00 and end 09:00, rows stamped
                // exactly 08:00 or exactly 09:00 both match. If start is later than end, no row
                // can pass both comparisons and nothing is returned.
                var predicate = (Expression<Func<SuBaseJobDetailExport, bool>>)(p => p.LogStamp >= logStampStart && p.LogStamp <= logStampEnd && p.JobID == jobId);
                return await ExecutePagingResultAsync(data, pageNumber, pageSize, new SuOrderExpression<SuBaseJobDetailExport>(p => p.LogStamp, false), predicate);
            }
            catch (Exception e)
            {
                _logger.LogError($"Failed to get real time event logs by log stamp and job id: {e.Message}");
                // As in the other lookups, null here means an exception occurred, not that the job
                // had no rows in the range.
                return null;
            }
        }

        /// <summary>
        /// Logs where both the job and the machine match exactly, oldest first.
        /// </summary>
        public async Task<SuPageResults<SuBaseJobDetailExport>> GetDetailEventLogByJobIDAndMachineID(string jobID, string machineID, int pageNumber, int pageSize)
        {
            try
            {
                var data = (from reallog in _applicationDBContext.RealTimeEventLogs
                            join eventD in _applicationDBContext.EventDescription on reallog.EventID equals eventD.EventID
                            select new SuBaseJobDetailExport
                            {
                                EventLogID = reallog.EventLogID,
                                JobID = reallog.JobID,
                                MachineID = reallog.MachineID,
                                OutputNum = reallog.OutputNum,
                                SegmentNum = reallog.SegmentNum,
                                MethodNum = reallog.MethodNum,
                                EventDescription = eventD.EventDesc,
                                LogStamp = reallog.LogStamp,
                                SegmentCount = reallog.SegmentCount,
                                JobKey = reallog.JobKey,
                                EventID = reallog.EventID
                            });
                // Both equality tests must hold, so a job ID that appears only on other machines
                // returns no rows, even though GetDetailEventLogByJobID would find it.
                var predicate = (Expression<Func<SuBaseJobDetailExport, bool>>)(p => p.JobID == jobID && p.MachineID == machineID);
                // The only difference from GetDetailEventLogByJobID is the extra machine term;
                // ordering and paging are the same.
                return await ExecutePagingResultAsync(data, pageNumber, pageSize, new SuOrderExpression<SuBaseJobDetailExport>(p => p.LogStamp, false), predicate);
            }
            catch (Exception e)
            {
                _logger.LogError($"Failed to get real time event logs by job id and machine id: {e.Message}");
                return null;
            }
        }

        /// <summary>
        /// Logs for one job on one machine within a time range, oldest first. This is the narrowest
        /// of the lookups.
        /// </summary>
        public async Task<SuPageResults<SuBaseJobDetailExport>> GetDetailEventLogByJobIdMachineIdAndLogStamp(string jobId, string machineID, DateTime logStampStart, DateTime logStampEnd, int pageNumber, int pageSize)
        {
            try
            {
                var data = (from reallog in _applicationDBContext.RealTimeEventLogs
                            join eventD in _applicationDBContext.EventDescription on reallog.EventID equals eventD.EventID
                            select new SuBaseJobDetailExport
                            {
                                EventLogID = reallog.EventLogID,
                                JobID = reallog.JobID,
                                MachineID = reallog.MachineID,
                                OutputNum = reallog.OutputNum,
                                SegmentNum = reallog.SegmentNum,
                                MethodNum = reallog.MethodNum,
                                EventDescription = eventD.EventDesc,
                                LogStamp = reallog.LogStamp,
                                SegmentCount = reallog.SegmentCount,
                                JobKey = reallog.JobKey,
                                EventID = reallog.EventID
                            });
                // This combines the inclusive LogStamp bounds of the range lookups with both
                // equality tests. Dropping any one term turns it into one of the other lookups in
                // this class. The order of the && terms does not change which rows match.
                var predicate = (Expression<Func<SuBaseJobDetailExport, bool>>)(p => p.LogStamp >= logStampStart && p.LogStamp <= logStampEnd && p.JobID == jobId && p.MachineID == machineID);
                return await ExecutePagingResultAsync(data, pageNumber, pageSize, new SuOrderExpression<SuBaseJobDetailExport>(p => p.LogStamp, false), predicate);
            }
            catch (Exception e)
            {
                _logger.LogError($"Failed to get real time event logs by log stamp, jobid and machine id: {e.Message}");
                // Null on failure, the same as the other eight methods.
                return null;
            }

        }

        /// <summary>
        /// Logs with the given JobKey, oldest first. The key is a Guid, so matching is by exact
        /// value, not by the JobID string.
        /// </summary>
        public async Task<SuPageResults<SuBaseJobDetailExport>> GetDetailEventLogByJobKey(Guid jobKey, int pageNumber, int pageSize)
        {
            try
            {
                var data = (from reallog in _applicationDBContext.RealTimeEventLogs
                            join eventD in _applicationDBContext.EventDescription on reallog.EventID equals eventD.EventID
                            select new SuBaseJobDetailExport
                            {
                                EventLogID = reallog.EventLogID,
                                JobID = reallog.JobID,
                                MachineID = reallog.MachineID,
                                OutputNum = reallog.OutputNum,
                                SegmentNum = reallog.SegmentNum,
                                MethodNum = reallog.MethodNum,
                                EventDescription = eventD.EventDesc,
                                LogStamp = reallog.LogStamp,
                                SegmentCount = reallog.SegmentCount,
                                JobKey = reallog.JobKey,
                                EventID = reallog.EventID
                            });
                // The match is on JobKey alone, so every row carrying this key is returned
                // whatever its JobID or MachineID. Because the comparison is between Guid values,
                // the string formatting of the key plays no part.
                var predicate = (Expression<Func<SuBaseJobDetailExport, bool>>)(p => p.JobKey == jobKey);
                // The ordering is the same LogStamp key and flag as every other lookup, so paging
                // through a key's rows follows the same sequence.
                return await ExecutePagingResultAsync(data, pageNumber, pageSize, new SuOrderExpression<SuBaseJobDetailExport>(p => p.LogStamp, false), predicate);
            }
            catch (Exception e)
            {
                _logger.LogError($"Failed to get real time event logs by jobkey : {e.Message}");
                return null;
            }
        }

        /// <summary>
        /// Logs from every job and machine within a time range, oldest first.
        /// </summary>
        public async Task<SuPageResults<SuBaseJobDetailExport>> GetDetailEventLogByLogStamp(DateTime logStampStart, DateTime logStampEnd, int pageNumber, int pageSize)
        {
            try
            {
                var data = (from reallog in _applicationDBContext.RealTimeEventLogs
                            join eventD in _applicationDBContext.EventDescription on reallog.EventID equals eventD.EventID
                            select new SuBaseJobDetailExport
                            {
                                EventLogID = reallog.EventLogID,
                                JobID = reallog.JobID,
                                MachineID = reallog.MachineID,
                                OutputNum = reallog.OutputNum,
                                SegmentNum = reallog.SegmentNum,
                                MethodNum = reallog.MethodNum,
                                EventDescription = eventD.EventDesc,
                                LogStamp = reallog.LogStamp,
                                SegmentCount = reallog.SegmentCount,
                                JobKey = reallog.JobKey,
                                EventID = reallog.EventID
                            });
                // With no job or machine term, one range covers every machine. For a wide range,
                // the page size is the only thing that bounds how many rows one call returns.
                var predicate = (Expression<Func<SuBaseJobDetailExport, bool>>)(p => p.LogStamp >= logStampStart && p.LogStamp <= logStampEnd);
                // Walking a long range means calling again with increasing page numbers. Pages
                // stay consistent only while the ordering key and predicate are unchanged between
                // calls.
                return await ExecutePagingResultAsync(data, pageNumber, pageSize, new SuOrderExpression<SuBaseJobDetailExport>(p => p.LogStamp, false), predicate);
            }
            catch (Exception e)
            {
                _logger.LogError($"Failed to get real time event logs by log stamp: {e.Message}");
                return null;
            }
        }

        /// <summary>
        /// Logs for one machine across all jobs, oldest first.
        /// </summary>
        public async Task<SuPageResults<SuBaseJobDetailExport>> GetDetailEventLogByMachineID(string machineID, int pageNumber, int pageSize)
        {
            try
            {
                var data = (from reallog in _applicationDBContext.RealTimeEventLogs
                            join eventD in _applicationDBContext.EventDescription on reallog.EventID equals eventD.EventID
                            select new SuBaseJobDetailExport
                            {
                                EventLogID = reallog.EventLogID,
                                JobID = reallog.JobID,
                                MachineID = reallog.MachineID,
                                OutputNum = reallog.OutputNum,
                                SegmentNum = reallog.SegmentNum,
                                MethodNum = reallog.MethodNum,
                                EventDescription = eventD.EventDesc,
                                LogStamp = reallog.LogStamp,
                                SegmentCount = reallog.SegmentCount,
                                JobKey = reallog.JobKey,
                                EventID = reallog.EventID
                            });
                // This is the machine-only counterpart of GetDetailEventLogByJobID. Rows from
                // different jobs on the same machine are interleaved by their LogStamp.
                var predicate = (Expression<Func<SuBaseJobDetailExport, bool>>)(p => p.MachineID == machineID);
                return await ExecutePagingResultAsync(data, pageNumber, pageSize, new SuOrderExpression<SuBaseJobDetailExport>(p => p.LogStamp, false), predicate);
            }
            catch (Exception e)
            {
                _logger.LogError($"Failed to get real time event logs by machine id: {e.Message}");
                return null;
            }
        }

        /// <summary>
        /// Logs for one machine within a time range, across all jobs, oldest first.
        /// </summary>
        public async Task<SuPageResults<SuBaseJobDetailExport>> GetDetailEventLogByMachineIDAndLogStamp(string machineID, DateTime logStampStart, DateTime logStampEnd, int pageNumber, int pageSize)
        {
            try
            {
                var data = (from reallog in _applicationDBContext.RealTimeEventLogs
                            join eventD in _applicationDBContext.EventDescription on reallog.EventID equals eventD.EventID
                            select new SuBaseJobDetailExport
                            {
                                EventLogID = reallog.EventLogID,
                                JobID = reallog.JobID,
                                MachineID = reallog.MachineID,
                                OutputNum = reallog.OutputNum,
                                SegmentNum = reallog.SegmentNum,
                                MethodNum = reallog.MethodNum,
                                EventDescription = eventD.EventDesc,
                                LogStamp = reallog.LogStamp,
                                SegmentCount = reallog.SegmentCount,
                                JobKey = reallog.JobKey,
                                EventID = reallog.EventID
                            });
                // These are the same inclusive bounds as GetDetailEventLogByLogStamp plus the
                // machine test. A start later than the end therefore yields no rows for any
                // machine.
                var predicate = (Expression<Func<SuBaseJobDetailExport, bool>>)(p => p.LogStamp >= logStampStart && p.LogStamp <= logStampEnd && p.MachineID == machineID);
                return await ExecutePagingResultAsync(data, pageNumber, pageSize, new SuOrderExpression<SuBaseJobDetailExport>(p => p.LogStamp, false), predicate);
            }
            catch (Exception e)
            {
                _logger.LogError($"Failed to get real time event logs by log stamp and machine id: {e.Message}");
                // Null again on failure, so callers handle this lookup exactly like the other
                // eight.
                return null;
            }
        }
    }
}
