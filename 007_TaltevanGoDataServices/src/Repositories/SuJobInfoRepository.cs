/*
 * Reads, counts, deletes and updates job info log rows through the Entity Framework context and
 * the logger held by the base repository. The paged lookups build a query that eagerly loads the
 * job description and the event details with their event descriptions. They wrap any filter in an
 * expression and pass it, with a StartDate ordering, to the base paging helper. Most methods catch
 * errors, log them and return a sentinel: -1 for counts, null for lists and pages, false for
 * flags. The two machine deletes and the first-start-date query instead let exceptions reach the
 * caller. The three update methods only change tracked entities, so their changes reach the
 * database when the shared context is saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Taltevan.GoData.Data;
using Taltevan.GoData.Entities.Helpers;
using Taltevan.GoData.Entities.Model;
using Taltevan.GoData.Entities.Model.ApiResponse;
using Taltevan.GoData.Entities.Model.Base;
using Taltevan.GoData.Entities.Model.PageViewingModel;
using Taltevan.GoData.Entities.UpdateObjects;
using Taltevan.GoData.LoggerService;
using Taltevan.GoData.Services.RepositoriesInterface;

namespace Taltevan.GoData.Services.Repositories
{
    /// <summary>
    /// The context, logger and paging helper all come from SuBaseRepository, which is typed here to
    /// SuJobInfoLogsMo rows.
    /// </summary>
    public class SuJobInfoRepository : SuBaseRepository<SuJobInfoLogsMo>, ISuJobInfoRepository
    {
        /// <summary>
        /// All three dependencies go straight to the base constructor, and this class keeps no
        /// fields of its own.
        /// </summary>
        public SuJobInfoRepository(SuGoDataDBContexts context, ISuLoggerManager logger, IMapper mapper)
            :base(context, logger, mapper)
        {
        }

        /// <summary>
        /// Counts the log rows for this key and name that have at least one event detail with event
        /// ID 1002. A positive result means such an event was recorded, 0 means none, and -1 means
        /// the query failed.
        /// </summary>
        public async Task<int> CheckJobInfoIfOutputStarted(Guid jobKey, string jobName)
        {
            try
            {
                // Neither the Include nor the OrderBy changes the count; only the Where clause
                // decides which rows are counted.
                var isStarted = await _applicationDBContext.JobInfoLogs
                                   .Include(e => e.EventDetails)
                                   .Where(w => w.JobKey == jobKey && w.JobName == jobName  && w.EventDetails.Any(p => p.EventID == 1002))
                                   .OrderBy(p => p.StartDate)
                                   .CountAsync();
                return isStarted;
            }

            catch (Exception ex)
            {
                _logger.LogError(String.Format("Failed to check job info output started  : {0}", ex.Message));
                // Returning -1 lets callers tell a failure apart from a real count of zero.
                return -1;
            }
        }

        /// <summary>
        /// Returns how many rows carry exactly this job name: 0 if none, -1 on failure. The
        /// ordering has no effect on the count.
        /// </summary>
        public async Task<int> CheckIfJobNameExists(string jobName)
        {
            try
            {
                var job = await _applicationDBContext.JobInfoLogs
                    .Where(w => w.JobName == jobName)
                    .OrderBy(p => p.StartDate)
                    .CountAsync();
                return job;
            }

            catch (Exception ex)
            {
                _logger.LogError(String.Format("Failed to check if job name exists  : {0}", ex.Message));
                return -1;
            }
        }

        /// <summary>
        /// Empties both log tables inside one transaction. Either all four statements take effect,
        /// or on any failure the rollback leaves both tables as they were and the method returns
        /// false.
        /// </summary>
        public async Task<bool> DeleteAllEventLogsAsync()
        {
            using (var transaction = await _applicationDBContext.Database.BeginTransactionAsync())
            {
                try
                {
                    await _applicationDBContext.Database
                        .ExecuteSqlRawAsync("Delete From JobInfoLogs");
                    // Setting the SQLite sequence row to 0 makes the autoincrement key of new rows
                    // start again from 1 instead of continuing after the deleted rows.
                    await _applicationDBContext.Database
                        .ExecuteSqlRawAsync("UPDATE SQLITE_SEQUENCE SET SEQ=0 WHERE NAME='JobInfoLogs'");
                    await _applicationDBContext.Database
                        .ExecuteSqlRawAsync("Delete From RealTimeEventLogs");
                    await _applicationDBContext.Database
                        .ExecuteSqlRawAsync("UPDATE SQLITE_SEQUENCE SET SEQ=0 WHERE NAME='RealTimeEventLogs'");
                    // The commit is reached only after all four statements succeed; an exception
                    // before it jumps to the rollback.
                    await transaction.CommitAsync();
                    return true;
                }

                catch (Exception ex)
                {
                    _logger.LogError(String.Format("Failed to delete all real time event logs: {0}", ex.Message));
                    await transaction.RollbackAsync();
                    return false;
                }
            }


        }

        /// <summary>
        /// Deletes every JobInfoLogs row for one machine ID, with {0} sent as a parameter rather
        /// than pasted into the SQL text. Returns true when at least one row was removed and false
        /// when none matched; exceptions are rethrown without logging.
        /// </summary>
        public async Task<bool> DeleteEventLogs(string machineID)
        {
            try
            {
                var result = await _applicationDBContext.Database
                    .ExecuteSqlRawAsync("Delete From JobInfoLogs where MachineID = {0}", machineID);
                return (result > 0);
            }

            catch (Exception)
            {
                throw;
            }
        }

        public async Task<bool> DeleteEventLogsByMachineID(List<string> machineID)
        {
            try
            {
                // Builds one numbered placeholder per ID, so a list of three IDs gives
                // "{0},{1},{2}". The doubled braces in "{{{0}}}" are literal, which turns index 1
                // into "{1}". A null list throws inside Select, and the catch rethrows it.
                string holder = string.Join(",",
                    machineID.Select((x, i) => string.Format("{{{0}}}", i)).ToList());
                // The IDs go in as the parameter array that matches those placeholders, so each
                // value is sent as a parameter, not as SQL text. True means at least one row was
                // deleted.
                var result = await _applicationDBContext.Database
                    .ExecuteSqlRawAsync("Delete From JobInfoLogs where MachineID in (" + holder + ")", machineID.Cast<object>().ToArray());
                return (result > 0);
            }

            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Overrides the base paging for the whole table with no related data loaded and no
        /// ordering or filter passed. A failure is logged and gives null.
        /// </summary>
        public async override Task<SuPageResults<SuJobInfoLogsMo>> GetAll(int pageNumber, int pageSize)
        {
            try
            {
                var query = _applicationDBContext.JobInfoLogs;


                return await ExecutePagingResultAsync(query, pageNumber, pageSize);
            }
            catch (Exception ex)
            {
                //Log any errors, return null if exception is thrown    
                _logger.LogError(String.Format("Failed to GetAll JobInfo: {0}", ex.Message));
                return null;
            }
        }

        public async Task<SuPageResults<SuJobInfoLogsMo>> GetAllEventData(int pageNumber, int pageSize)
        {
            try
            {
                var query = _applicationDBContext.JobInfoLogs
                    .Include(d => d.JobDesc)
                    .Include(e => e.EventDetails)
                    .ThenInclude(ed => ed.EventDesc);

                // Each row comes with its job description and every event detail plus that
                // detail's event description. The rows are paged by StartDate, with false as the
                // flag SuOrderExpression takes.
                return await ExecutePagingResultAsync(query, pageNumber, pageSize, new SuOrderExpression<SuJobInfoLogsMo>(p => p.StartDate, false));
            }
            catch (Exception ex)
            {
                _logger.LogError(String.Format("Failed to get all event data logs: {0}", ex.Message));
                return null;
            }

        }

        /// <summary>
        /// Only the date parts are compared, so a row started at any time on the same calendar day
        /// as dateFilter matches, whatever time dateFilter carries. Returns a plain unpaged list,
        /// or null on failure.
        /// </summary>
        public async Task<List<SuJobInfoLogsMo>> GetAllEventDataByDate(DateTime dateFilter)
        {
            try
            {
                return await _applicationDBContext.JobInfoLogs
                    .Where(x => x.StartDate.Date == dateFilter.Date)
                    .ToListAsync();
            }
            catch (Exception ex)
            {
                _logger.LogError(String.Format("Failed to get all event data by date: {0}", ex.Message));
                return null;
            }

        }

        /// <summary>
        /// The month and the year come from dateMonth shifted by monthAdjustment. For example,
        /// January with an adjustment of -1 selects December of the year before.
        /// </summary>
        public async Task<List<SuJobInfoLogsMo>> GetAllEventDataByDateMonth(DateTime dateMonth, int monthAdjustment)
        {
            try
            {
                // Month and year are both compared, so the same month in another year is not
                // matched. With dateMonth in March and an adjustment of 2, only rows started in
                // May of that year come back.
                return await _applicationDBContext.JobInfoLogs
                   
                  .Where(p => p.StartDate.Date.Month == dateMonth.AddMonths(monthAdjustment).Date.Month && p.StartDate.Date.Year == dateMonth.AddMonths(monthAdjustment).Date.Year)
                    .ToListAsync();
            }
            catch(Exception ex)
            {
                _logger.LogError(String.Format("Failed to get all event data by date month: {0}", ex.Message));
                return null;
            }
            
        }

        public async Task<List<SuJobInfoLogsMo>> GetAllEventDataByDateRange(DateTime startDate, DateTime endDate)
        {
            try
            {
                // Both bounds are inclusive and compare dates only, so a row started late in the
                // evening of endDate still matches. If startDate is after endDate, no row can
                // match.
                return await _applicationDBContext.JobInfoLogs
                  
                 .Where(p => p.StartDate.Date >= startDate.Date && p.StartDate.Date <= endDate.Date)
                   .ToListAsync();
            }
               
            catch (Exception ex)
            {
                _logger.LogError(String.Format("Failed to get all event data by date range: {0}", ex.Message));
                return null;
            }

        }

        /// <summary>
        /// Returns every row whose start year equals the year of dateYear moved by yearAdjustment.
        /// An adjustment of -1 selects all rows of the previous year; 0 selects the year of
        /// dateYear itself.
        /// </summary>
        public async Task<List<SuJobInfoLogsMo>> GetAllEventDataByDateYear(DateTime dateYear, int yearAdjustment)
        {
            try
            {
                return await _applicationDBContext.JobInfoLogs
                 .Where(p => p.StartDate.Date.Year == dateYear.AddYears(yearAdjustment).Date.Year ).ToListAsync();
            }
            catch(Exception ex)
            {
                _logger.LogError(String.Format("Failed to get all event data by date year: {0}", ex.Message));
                return null;
            }

        }

        public async Task<SuPageResults<SuJobInfoLogsMo>> GetAllEventDataByJobName(string jobName, int pageNumber, int pageSize)
        {
            try
            {
                var query = _applicationDBContext.JobInfoLogs
                    .Include(d => d.JobDesc)
                    .Include(e => e.EventDetails)
                    .ThenInclude(ed => ed.EventDesc);

                // Only rows whose name equals jobName exactly pass. The expression is handed to
                // the base paging helper together with the StartDate ordering.
                Expression<Func<SuJobInfoLogsMo, bool>> filterJobName = (ev) => ev.JobName == jobName;

                return await ExecutePagingResultAsync(query, pageNumber, pageSize, new SuOrderExpression<SuJobInfoLogsMo>(p => p.StartDate, false), filterJobName);
            }
            catch (Exception ex)
            {
                _logger.LogError(String.Format("Failed to get all event data logs by jobname: {0}", ex.Message));
                return null;
            }

        }

        public async Task<SuPageResults<SuJobInfoLogsMo>> GetAllEventDataByJobNameAndMachineID(string jobName, string machineID, int pageNumber, int pageSize)
        {
            try
            {
                var query = _applicationDBContext.JobInfoLogs
                    .Include(d => d.JobDesc)
                    .Include(e => e.EventDetails)
                    .ThenInclude(ed => ed.EventDesc);

                // A row must match both the machine ID and the job name to pass.
                Expression<Func<SuJobInfoLogsMo, bool>> filterJobName = (ev) => ev.MachineID == machineID && ev.JobName == jobName;
                

                return await ExecutePagingResultAsync(query, pageNumber, pageSize, new SuOrderExpression<SuJobInfoLogsMo>(p => p.StartDate, false), filterJobName);
            }
            catch (Exception ex)
            {
                _logger.LogError(String.Format("Failed to get all event data logs by job name and machine id: {0}", ex.Message));
                return null;
            }

        }

        public async Task<SuPageResults<SuJobInfoLogsMo>> GetAllEventsDataByJobNamesAndDate(List<string> jobNames, DateTime jobStartDate, DateTime jobEndDate, int pageNumber, int pageSize)
        {
            try
            {
                var query = _applicationDBContext.JobInfoLogs
                    .Include(d => d.JobDesc)
                    .Include(e => e.EventDetails)
                    .ThenInclude(ed => ed.EventDesc);

                // A row counts only if its job name is in the list and its run lies inside the
                // window: it starts at or after jobStartDate and ends at or before jobEndDate. A
                // job that starts inside the window but ends after jobEndDate is left out. A null
                // list makes the filter false for every row, so the page is empty rather than
                // unfiltered.
                Expression<Func<SuJobInfoLogsMo, bool>> filterJobNames = (ev) => jobNames != null && jobNames.Contains(ev.JobName) && (ev.StartDate >= jobStartDate && ev.EndDate <= jobEndDate);
                return await ExecutePagingResultAsync(query, pageNumber, pageSize, new SuOrderExpression<SuJobInfoLogsMo>(p => p.StartDate, false), filterJobNames);
            }
            catch (Exception ex)
            {
                _logger.LogError(String.Format("Failed to get all event data logs by multiple jobnames: {0}", ex.Message));
                return null;
            }

        }

        public async Task<SuPageResults<SuJobInfoLogsMo>> GetAllEventsDataByDate( DateTime jobStartDate, DateTime jobEndDate, int pageNumber, int pageSize)
        {
            try
            {
                var query = _applicationDBContext.JobInfoLogs
                    .Include(d => d.JobDesc)
                    .Include(e => e.EventDetails)
                    .ThenInclude(ed => ed.EventDesc);

                // Uses the same window test as the job-name version but over all job names: a row
                // must both start and end inside the window.
                Expression<Func<SuJobInfoLogsMo, bool>> filterJobNames = (ev) =>  (ev.StartDate >= jobStartDate && ev.EndDate <= jobEndDate);
                return await ExecutePagingResultAsync(query, pageNumber, pageSize, new SuOrderExpression<SuJobInfoLogsMo>(p => p.StartDate, false), filterJobNames);
            }
            catch (Exception ex)
            {
                _logger.LogError(String.Format("Failed to get all event data logs by multiple jobnames: {0}", ex.Message));
                return null;
            }

        }

        public async Task<SuPageResults<SuJobInfoLogsMo>> GetAllEventsDataByMachineIDsAndDate(List<string> machineIDs, DateTime jobStartDate, DateTime jobEndDate, int pageNumber, int pageSize)
        {
            try
            {
                var query = _applicationDBContext.JobInfoLogs
                    .Include(d => d.JobDesc)
                    .Include(e => e.EventDetails)
                    .ThenInclude(ed => ed.EventDesc);

                // Uses the same window test with the machine ID list in place of job names; a null
                // list again yields an empty page.
                Expression<Func<SuJobInfoLogsMo, bool>> filterJobNames = (ev) => machineIDs != null && machineIDs.Contains(ev.MachineID) && (ev.StartDate >= jobStartDate && ev.EndDate <= jobEndDate);
                return await ExecutePagingResultAsync(query, pageNumber, pageSize, new SuOrderExpression<SuJobInfoLogsMo>(p => p.StartDate, false), filterJobNames);
            }
            catch (Exception ex)
            {
                _logger.LogError(String.Format("Failed to get all event data logs by multiple jobnames: {0}", ex.Message));
                return null;
            }
        }

        public async Task<SuPageResults<SuJobInfoLogsMo>> GetAllEventDataByJobNames(List<string> jobNames, int pageNumber, int pageSize)
        {
            try
            {
                var query = _applicationDBContext.JobInfoLogs
                    .Include(d => d.JobDesc)
                    .Include(e => e.EventDetails)
                    .ThenInclude(ed => ed.EventDesc);

                // The null check keeps Contains from being applied to a null list. A null list and
                // an empty list both give an empty page.
                Expression<Func<SuJobInfoLogsMo, bool>> filterJobNames = (ev) => jobNames != null && jobNames.Contains(ev.JobName);
                return await ExecutePagingResultAsync(query, pageNumber, pageSize, new SuOrderExpression<SuJobInfoLogsMo>(p => p.StartDate, false), filterJobNames);
            }
            catch (Exception ex)
            {
                _logger.LogError(String.Format("Failed to get all event data logs by multiple jobnames: {0}", ex.Message));
                return null;
            }

        }

        public async Task<SuPageResults<SuJobInfoLogsMo>> GetAllEventDataByJobNamesAndMachineIDs(List<string> jobNames, List<string> machineIDs, int pageNumber, int pageSize)
        {
            try
            {
                var query = _applicationDBContext.JobInfoLogs
                    .Include(d => d.JobDesc)
                    .Include(e => e.EventDetails)
                    .ThenInclude(ed => ed.EventDesc);

                // A row needs its job name in jobNames and its machine ID in machineIDs. The two
                // lists are tested independently, so any listed name paired with any listed
                // machine matches. A null in either list empties the page.
                Expression<Func<SuJobInfoLogsMo, bool>> filterJobNames = (ev) => jobNames != null && jobNames.Contains(ev.JobName) && machineIDs != null && machineIDs.Contains(ev.MachineID);
                return await ExecutePagingResultAsync(query, pageNumber, pageSize, new SuOrderExpression<SuJobInfoLogsMo>(p => p.StartDate, false), filterJobNames);
            }
            catch (Exception ex)
            {
                _logger.LogError(String.Format("Failed to get all event data logs by multiple jobname and machine id: {0}", ex.Message));
                return null;
            }

        }

        public async Task<SuPageResults<SuJobInfoLogsMo>> GetAllEventDataByMachineID(string machineID, int pageNumber, int pageSize)
        {
           
            try
            {
                var query = _applicationDBContext.JobInfoLogs
                    .Include(d => d.JobDesc)
                    .Include(e => e.EventDetails)
                    .ThenInclude(ed => ed.EventDesc);

                // Plain equality on the machine ID; unlike GetJobsByMachineIDAndStatus, no
                // lowercasing is done here.
                Expression<Func<SuJobInfoLogsMo, bool>> filterMachineID= (ev) => ev.MachineID == machineID;

                return await ExecutePagingResultAsync(query, pageNumber, pageSize, new SuOrderExpression<SuJobInfoLogsMo>(p => p.StartDate, false), filterMachineID);
            }
            catch (Exception ex)
            {
                _logger.LogError(String.Format("Failed to get all event data logs by machineID: {0}", ex.Message));
                return null;
            }


        }

        public async Task<SuPageResults<SuJobInfoLogsMo>> GetAllEventDataByMachineIDs(List<string> machineIDs, int pageNumber, int pageSize)
        {
            try
            {
                var query = _applicationDBContext.JobInfoLogs
                    .Include(d => d.JobDesc)
                    .Include(e => e.EventDetails)
                    .ThenInclude(ed => ed.EventDesc);

                // This is the multi-ID form of the machine filter; a null or empty list gives an
                // empty page.
                Expression<Func<SuJobInfoLogsMo, bool>> filterMachineID = (ev) => machineIDs != null && machineIDs.Contains(ev.MachineID)  ;
                return await ExecutePagingResultAsync(query, pageNumber, pageSize, new SuOrderExpression<SuJobInfoLogsMo>(p => p.StartDate, false), filterMachineID);
            }
            catch (Exception ex)
            {
                _logger.LogError(String.Format("Failed to get all event data logs by machine id: {0}", ex.Message));
                return null;
            }


        }

        public async Task<List<string>> GetAllUniqueDeviceMachineID()
        {
            try
            {
                // Distinct runs on the raw column, so a null or empty machine ID, if present,
                // comes back as its own entry; GetDistinctMachineIDs drops those.
                return await _applicationDBContext.JobInfoLogs
               .Select(x => x.MachineID).Distinct().ToListAsync();
            }
            catch (Exception ex)
            {
                _logger.LogError(String.Format("Failed to get unique device machine id: {0}", ex.Message));
                return null;
            }

        }

        public async Task<List<string>> GetAllUniqueDeviceModel()
        {
            try
            {
                // Each distinct model value is returned once, in no set order since no ordering is
                // applied; a null model, if present, appears as one entry.
                return await _applicationDBContext.JobInfoLogs
               .Select(x => x.MachineModel).Distinct().ToListAsync();
            }
            catch (Exception ex)
            {
                _logger.LogError(String.Format("Failed to get unique device models: {0}", ex.Message));
                return null;
            }

        }

        public async Task<DateTime?> GetFirstJobStartDate()
        {

            // The cast to DateTime? lets DefaultIfEmpty supply null for an empty table, so
            // MinAsync returns null instead of throwing on no rows. With rows, it returns the
            // earliest start date with its time at midnight. There is no catch, so query errors
            // reach the caller.
            return await _applicationDBContext.JobInfoLogs
               .Select(o => (DateTime?)o.StartDate.Date)
               .DefaultIfEmpty()
               .MinAsync();
        }



        public async Task<List<string>> GetDistinctMachineIDs()
        {
            try
            {
                // Rows with a null or empty machine ID are skipped before Distinct, so only
                // non-empty IDs come back.
                return await _applicationDBContext.JobInfoLogs
               .Where(o => !String.IsNullOrEmpty(o.MachineID))
               .Select(o => o.MachineID)
               .Distinct()
               .ToListAsync();
            }
            catch (Exception ex)
            {
                _logger.LogError("Failed to get distinct MachineIDs: " + ex.Message);
                return null;
            }

        }

        public async Task<List<SuJobInfoSelectedMachineDates>> GetJobsByMachineIDAndStatus(string selectedMachineID)
        {
            try
            {
                // Lowercasing the argument here and the column in the query makes the match ignore
                // case. A null argument throws at ToLower, which the catch logs and turns into a
                // null result.
                selectedMachineID = selectedMachineID.ToLower();
                // Only rows with status 2001 or above and a non-null EndDate are taken; that
                // EndDate check is what the cast to DateTime below relies on. Results are in
                // ascending start order.
                return await _applicationDBContext.JobInfoLogs
                    .Where(p => p.MachineID.ToLower() == selectedMachineID && p.JobStatus >= 2001 && p.EndDate != null)
                    .OrderBy(a => a.StartDate)
                    .Select(j => new SuJobInfoSelectedMachineDates()
                    {
                        StartDate = j.StartDate,
                        
                        EndDate = (DateTime)j.EndDate,
                        MachineID = j.MachineID
                    })
                    .ToListAsync();
            }
            catch (Exception ex)
            {
                _logger.LogError("Failed to get jobs by MachineID and status: " + ex.Message);
                return null;
            }
        }

        public async Task<int> GetJobStatusCount(int jobStatus)
        {
            try
            {
                // Counts rows with exactly this status; -1 signals failure, since a real count is
                // never negative.
                return await _applicationDBContext.JobInfoLogs.CountAsync(job => job.JobStatus == jobStatus);
            }
            catch (Exception ex)
            {
                _logger.LogError("Failed to get job status counts: " + ex.Message);
                return -1;
            }
        }

        public async Task<SuJobStatusCount> GetJobStatusCounts()
        {
            try
            {
                
                // GetJobStatusCount catches its own errors, so a failure here gives -1 for
                // TotalJobCompleted while the other two counts still run.
                var totalJobCompleted = await GetJobStatusCount(2005);
                // Incomplete means any status from 2001 to 2004, the same set
                // GetTotalCountOfIncompleteJobs uses.
                var totalJobIncomplete = await _applicationDBContext.JobInfoLogs.CountAsync(job => job.JobStatus == 2003 || job.JobStatus == 2001 || job.JobStatus == 2004 || job.JobStatus == 2002);
                // The total counts every status from 2001 up, so it includes completed, incomplete
                // and any higher status. For example, three rows at 2005, two at 2002 and one at
                // 2006 give completed 3, incomplete 2 and total 6.
                var totalJobCount = await _applicationDBContext.JobInfoLogs.CountAsync(job => job.JobStatus >= 2001);
                // The three counts come from separate queries, so rows written between them can
                // make the parts differ from the total.
                return new SuJobStatusCount()
                {
                    TotalJobCompleted = totalJobCompleted,
                    TotalJobIncomplete = totalJobIncomplete,
                    TotalJobCount = totalJobCount
                };
            }
            catch (Exception ex)
            {
                _logger.LogError("Failed to get job status counts: " + ex.Message);
                return null;
            }
        }

        public async Task<int> GetTotalCountOfCompletedJobs()
        {
            try
            {
                // Gives the same count as GetJobStatusCount(2005), written as a Where plus
                // CountAsync.
                return await _applicationDBContext.JobInfoLogs
                .Where(p => p.JobStatus == 2005)
                .CountAsync();

            }
            catch (Exception ex)
            {
                _logger.LogError(String.Format("Failed to GetTotalCountOfCompletedJobs : {0}", ex.Message));
                return -1;
            }

        }

        public async Task<int> GetTotalCountOfIncompleteJobs()
        {
            try
            {
                // Contains matches a status equal to any of these four values; 2005 and anything
                // above it are not counted.
                var inCompleteStatus = new List<int>() { 2001,2002,2003,2004 };
                return await _applicationDBContext.JobInfoLogs
                .Where(p => inCompleteStatus.Contains(p.JobStatus))
                .CountAsync();

            }
            catch (Exception ex)
            {
                _logger.LogError(String.Format("Failed to GetTotalCountOfIncompleteJobs : {0}", ex.Message));
                return -1;
            }

        }

      

        public async Task<int> GetTotalCountOfJobRun()
        {
            try
            {
                // Counts every row whose status is 2001 or higher, the same rule as TotalJobCount
                // in GetJobStatusCounts; rows below 2001 are left out.
                return await _applicationDBContext.JobInfoLogs
               .Where(p => p.JobStatus >= 2001)
               .CountAsync();
            }
            catch (Exception ex)
            {
                _logger.LogError(String.Format("Failed to GetTotalJobRun : {0}", ex.Message));
                return -1;
            }
           
        }


        /// <summary>
        /// Copies the job, material and machine details from updateEntity onto the first row found
        /// for this name and key. StartDate, EndDate and TotalOutputJobCompleted are left as they
        /// were.
        /// </summary>
        public async Task<bool> UpdateJobInfoLogAtStartOfOutput(string jobName, Guid jobKey, SuJobInfoLogsForUpdateDTO updateEntity)
        {
            bool update_res = false;
            try
            {
                var updateRealTimeEventLog = await _applicationDBContext.JobInfoLogs.
                    FirstOrDefaultAsync(pkey => pkey.JobName == jobName && pkey.JobKey == jobKey);

                // When no row matches, nothing is changed and update_res stays false.
                if(updateRealTimeEventLog != null)
                {
                    updateRealTimeEventLog.CopiesPerJob = updateEntity.CopiesPerJob;
                    updateRealTimeEventLog.MaterialName = updateEntity.MaterialName;
                    updateRealTimeEventLog.MaterialThickness = updateEntity.MaterialThickness;
                    updateRealTimeEventLog.NumberOfJobs = updateEntity.NumberOfJobs;
                    updateRealTimeEventLog.Unit = updateEntity.Unit;
                    updateRealTimeEventLog.HorizontalCopySize = updateEntity.HorizontalCopySize;
                    updateRealTimeEventLog.HorizontalJobSize = updateEntity.HorizontalJobSize;
                    updateRealTimeEventLog.VerticalCopySize = updateEntity.VerticalCopySize;
                    updateRealTimeEventLog.VerticalJobSize = updateEntity.VerticalJobSize;
                    updateRealTimeEventLog.AppName = updateEntity.AppName;
                    updateRealTimeEventLog.AppVersion = updateEntity.AppVersion;
                    updateRealTimeEventLog.MachineFirmwareID = updateEntity.MachineFirmwareID;
                    updateRealTimeEventLog.MachineModel = updateEntity.MachineModel;
                    updateRealTimeEventLog.MachineRomRevision = updateEntity.MachineRomRevision;
                    updateRealTimeEventLog.MachineID = updateEntity.MachineID;
                    updateRealTimeEventLog.JobStatus = updateEntity.JobStatus;

                    // Setting the state to Modified flags every property of the row for update.
                    // Nothing is written until the shared context is saved, so a caller that never
                    // saves loses these changes.
                    _applicationDBContext.Entry(updateRealTimeEventLog).State = EntityState.Modified;
                    update_res = true;

                }
              
            }
            catch (Exception ex)
            {
                _logger.LogError(String.Format("Failed to update jobinfologs EndDate : {0}", ex.Message));
                update_res = false;
            }

            return update_res;
        }

        /// <summary>
        /// Sets status, end date and the two horizontal sizes on the row for this name and key;
        /// other fields are kept.
        /// </summary>
        public async Task<bool> UpdateJobInfoLogStatusAndEndDate(string jobName, Guid jobKey, SuJobInfoLogsForUpdateDTO updateEntity)
        {
            bool update_res = false;
            try
            {
                var updateRealTimeEventLog = await _applicationDBContext.JobInfoLogs.
                    FirstOrDefaultAsync(pkey => pkey.JobName == jobName && pkey.JobKey == jobKey);

                // An EndDate equal to DateTime.MinValue makes the method return false without
                // changing anything, even when the row exists; the lookup above has already run by
                // then.
                if (updateEntity.EndDate == DateTime.MinValue)
                {
                    return false;
                }
                if (updateRealTimeEventLog != null)
                {
                    
                    updateRealTimeEventLog.JobStatus = updateEntity.JobStatus;
                    updateRealTimeEventLog.EndDate = updateEntity.EndDate;
                    updateRealTimeEventLog.HorizontalCopySize = updateEntity.HorizontalCopySize;
                    updateRealTimeEventLog.HorizontalJobSize = updateEntity.HorizontalJobSize;


                    // As in the other updates, this change waits for the context to be saved.
                    _applicationDBContext.Entry(updateRealTimeEventLog).State = EntityState.Modified;
                    update_res = true;

                }

            }
            catch (Exception ex)
            {
                _logger.LogError(String.Format("Failed to update jobinfologs EndDate : {0}", ex.Message));
                update_res = false;
            }

            return update_res;
        }

        /// <summary>
        /// Adds one to TotalOutputJobCompleted on the matching row for each call. Because the
        /// tracked entity is changed in memory, two calls before a save add two.
        /// </summary>
        public async Task<bool> UpdateJobInfoLogTotalJobOutputDone(string jobName, Guid jobKey)
        {
            bool update_res = false;
            try
            {
                var updateRealTimeEventLog = await _applicationDBContext.JobInfoLogs.
                    FirstOrDefaultAsync(pkey => pkey.JobName == jobName && pkey.JobKey == jobKey);

              
                if (updateRealTimeEventLog != null)
                {
                    // The loaded value is read and written back, so a stored 2 becomes 3 after one
                    // call and a save.
                    updateRealTimeEventLog.TotalOutputJobCompleted += 1;


                    _applicationDBContext.Entry(updateRealTimeEventLog).State = EntityState.Modified;
                    update_res = true;

                }

            }
            catch (Exception ex)
            {
                _logger.LogError(String.Format("Failed to update jobinfologs TotalOutputJobCompleted : {0}", ex.Message));
                update_res = false;
            }

            return update_res;
        }
    }
}
