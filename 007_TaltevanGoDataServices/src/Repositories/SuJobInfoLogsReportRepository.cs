/*
 * Builds paged job report rows by joining job info logs to their status descriptions, putting the
 * status text in place of the numeric code. Each public lookup only supplies a filter expression
 * and a label, and GetReportPage builds the shared join. The join, page numbers, an ascending
 * StartDate order and the filter all go to ExecutePagingResultAsync from the base repository. The
 * label appears only in the error line logged when a query fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using AutoMapper;
using Taltevan.GoData.Data;
using Taltevan.GoData.Entities.Helpers;
using Taltevan.GoData.Entities.Model.ApiResponse;
using Taltevan.GoData.Entities.ReportObjects;
using Taltevan.GoData.LoggerService;
using Taltevan.GoData.Services.RepositoriesInterface;

namespace Taltevan.GoData.Services.Repositories
{
    /// <summary>
    /// Read-only reporting queries over the job info logs joined to their status descriptions.
    /// Every lookup pages the same projection, oldest StartDate first, and differs only in its
    /// filter. A failing lookup is logged and returns null.
    /// </summary>
    public class SuJobInfoLogsReportRepository : SuBaseRepository<SuJobInfoLogsReport>, ISuJobInfoLogsReportRepository
    {
        /// <summary>
        /// The context, logger and mapper go to the base repository. Its _applicationDBContext and
        /// _logger fields are what GetReportPage uses.
        /// </summary>
        public SuJobInfoLogsReportRepository(SuGoDataDBContexts context, ISuLoggerManager logger, IMapper mapper) : base(context, logger, mapper)
        {
        }

        public override Task<SuPageResults<SuJobInfoLogsReport>> GetAll(int pageNumber, int pageSize)
        {
            // Passes null as the filter, the only lookup here without a condition of its own.
            return GetReportPage(null, pageNumber, pageSize, "all job info logs");
        }

        /// <summary>
        /// A log must start on or after jobStartDate and end on or before jobEndDate.
        /// </summary>
        public Task<SuPageResults<SuJobInfoLogsReport>> GetAllJobInfoByDate(DateTime jobStartDate, DateTime jobEndDate, int pageNumber, int pageSize)
        {
            // Both bounds are inclusive but test different columns. With a range of 8:00 to 10:00,
            // a log running from 9:00 to 11:00 is left out because it ends too late.
            return GetReportPage(p => p.StartDate >= jobStartDate && p.EndDate <= jobEndDate, pageNumber, pageSize, "job info logs by date");
        }

        /// <summary>
        /// Both lists must hold the log's values; a null list gives no rows.
        /// </summary>
        public Task<SuPageResults<SuJobInfoLogsReport>> GetAllJobInfoByJobNameAndMachineIDs(List<string> jobName, List<string> machineID, int pageNumber, int pageSize)
        {
            // The null checks sit inside the expression, so a null list makes the predicate false
            // for every row rather than throwing. Both lists must match for a row to be kept.
            return GetReportPage(p => jobName != null && jobName.Contains(p.JobName) && machineID != null && machineID.Contains(p.MachineID), pageNumber, pageSize, "job info logs by job names and machine ids");
        }

        public Task<SuPageResults<SuJobInfoLogsReport>> GetAllJobInfoByMachineIDs(List<string> machineIDs, int pageNumber, int pageSize)
        {
            // A null machineIDs list gives no rows; an empty list matches nothing either.
            return GetReportPage(p => machineIDs != null && machineIDs.Contains(p.MachineID), pageNumber, pageSize, "job info logs by machine ids");
        }

        public Task<SuPageResults<SuJobInfoLogsReport>> GetAllJobInfoByJobNames(List<string> jobNames, int pageNumber, int pageSize)
        {
            // Same shape as the machine lookup, applied to the job name.
            return GetReportPage(p => jobNames != null && jobNames.Contains(p.JobName), pageNumber, pageSize, "job info logs by job names");
        }

        public Task<SuPageResults<SuJobInfoLogsReport>> GetAllJobInfoByJobNamesAndDate(List<string> jobNames, DateTime jobStartDate, DateTime jobEndDate, int pageNumber, int pageSize)
        {
            // Combines the name list with the same inclusive start and end bounds as
            // GetAllJobInfoByDate.
            return GetReportPage(p => jobNames != null && jobNames.Contains(p.JobName) && p.StartDate >= jobStartDate && p.EndDate <= jobEndDate, pageNumber, pageSize, "job info logs by job names and date");
        }

        public Task<SuPageResults<SuJobInfoLogsReport>> GetAllJobInfoByMachineIDsAndDate(List<string> machineIDs, DateTime jobStartDate, DateTime jobEndDate, int pageNumber, int pageSize)
        {
            // Combines the machine list with the same inclusive start and end bounds as
            // GetAllJobInfoByDate.
            return GetReportPage(p => machineIDs != null && machineIDs.Contains(p.MachineID) && p.StartDate >= jobStartDate && p.EndDate <= jobEndDate, pageNumber, pageSize, "job info logs by machine ids and date");
        }

        /// <summary>
        /// Inner join: a log whose JobStatus has no description row is left out.
        /// </summary>
        private async Task<SuPageResults<SuJobInfoLogsReport>> GetReportPage(Expression<Func<SuJobInfoLogsReport, bool>> filter, int pageNumber, int pageSize, string what)
        {
            // The await sits inside the try, so failures while the query runs are caught as well
            // as failures while it is built. Callers get null in either case and must check for
            // it.
            try
            {
                // A query-syntax join is an inner join on the numeric JobStatus. The projection
                // copies the log columns one by one, and the report's JobStatus receives the
                // description text rather than the code.
                var reports = from jobinfolog in _applicationDBContext.JobInfoLogs
                              join jobstatus in _applicationDBContext.JobStatusDescs
                              on jobinfolog.JobStatus equals jobstatus.JobStatus
                              select new SuJobInfoLogsReport()
                              {
                                  JobEventID = jobinfolog.JobEventID,
                                  JobName = jobinfolog.JobName,
                                  CopiesPerJob = jobinfolog.CopiesPerJob,
                                  EndDate = jobinfolog.EndDate,
                                  MaterialName = jobinfolog.MaterialName,
                                  MaterialThickness = jobinfolog.MaterialThickness,
                                  NumberOfJobs = jobinfolog.NumberOfJobs,
                                  StartDate = jobinfolog.StartDate,
                                  Unit = jobinfolog.Unit,
                                  HorizontalCopySize = jobinfolog.HorizontalCopySize,
                                  HorizontalJobSize = jobinfolog.HorizontalJobSize,
                                  VerticalCopySize = jobinfolog.VerticalCopySize,
                                  VerticalJobSize = jobinfolog.VerticalJobSize,
                                  AppName = jobinfolog.AppName,
                                  AppVersion = jobinfolog.AppVersion,
                                  MachineFirmwareID = jobinfolog.MachineFirmwareID,
                                  MachineModel = jobinfolog.MachineModel,
                                  MachineRomRevision = jobinfolog.MachineRomRevision,
                                  MachineID = jobinfolog.MachineID,
                                  JobKey = jobinfolog.JobKey,
                                  TotalOutputJobCompleted = jobinfolog.TotalOutputJobCompleted,
                                  JobStatus = jobstatus.JobStatusDescription
                              };
                // The filter is written against the projected report type, so its StartDate,
                // EndDate, JobName and MachineID are the log's values copied above.
                return await ExecutePagingResultAsync(reports, pageNumber, pageSize, new SuOrderExpression<SuJobInfoLogsReport>(p => p.StartDate, isDescending: false), filter);
            }
            catch (Exception ex)
            {
                // Only ex.Message is logged, prefixed with the label, for example "Failed to get
                // job info logs by date: ...".
                _logger.LogError($"Failed to get {what}: {ex.Message}");
                return null;
            }
        }
    }
}
