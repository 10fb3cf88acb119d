/*
 * Serves paged, read-only lists of job header export rows by joining each job info log with its
 * job status description and handing the resulting query to the base repository's
 * ExecutePagingResultAsync. Every public method builds the same join and projection and differs
 * only in the filter it passes: none, a date window, job name, machine ID, or a combination of
 * these. All results are ordered by JobKey through an identical SuOrderExpression, so page
 * boundaries stay consistent across methods. Any exception raised while building or running a
 * query is logged through the shared logger and turned into a null return, so callers must treat
 * null as failure rather than as an empty page.
 */
using AutoMapper;
using Taltevan.GoData.Data;
using Taltevan.GoData.Entities.ExportDataModel;
using Taltevan.GoData.Entities.Helpers;
using Taltevan.GoData.Entities.Model.ApiResponse;
using Taltevan.GoData.LoggerService;
using Taltevan.GoData.Services.RepositoriesInterface;
using System;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;
using System.Threading.Tasks;


namespace Taltevan.GoData.Services.Repositories
{
    /// <summary>
    /// Typed on the export model rather than the raw log entity, so the paging helper, ordering and
    /// filter predicates all work on projected rows; the context and logger fields used below are
    /// not declared here and come from SuBaseRepository.
    /// </summary>
    public class SuJobHeaderExportRepository : SuBaseRepository<Entities.ExportDataModel.SuBaseJobHeaderExport>, ISuJobHeaderExportRepository
    {
        /// <summary>
        /// Holds no state of its own: the context, logger and mapper are passed unchanged to the
        /// base constructor.
        /// </summary>
        public SuJobHeaderExportRepository(SuGoDataDBContexts context, ISuLoggerManager logger, IMapper mapper)
            : base(context, logger, mapper)
        {
        }

        /// <summary>
        /// Overrides the base listing so that the unfiltered page is built from the joined export
        /// query; it passes null as the filter, so every joined row is eligible.
        /// </summary>
        public async override Task<SuPageResults<Entities.ExportDataModel.SuBaseJobHeaderExport>> GetAll(int pageNumber, int pageSize)
        {
            // The try spans the awaited paging call, so failures raised while the query actually
            // runs are caught here as well; returning the task without awaiting it would let those
            // failures escape this handler.
            try
            {
                // Inner join on JobStatus: a log row whose status has no matching JobStatusDescs
                // row is left out of the result, and a status with two description rows would
                // produce that log row twice. Nothing runs yet, because Join and the projection
                // are deferred; they are only composed here and executed inside
                // ExecutePagingResultAsync.
                var jobinfoJobDesc = _applicationDBContext.JobInfoLogs.Join(_applicationDBContext.JobStatusDescs,

                jobinfoK => jobinfoK.JobStatus,
                jsd => jsd.JobStatus,
                (jobinfoK, jsd) => new SuBaseJobHeaderExport()
                {
                    JobName = jobinfoK.JobName,
                    CopiesPerJob = jobinfoK.CopiesPerJob,
                    StartDate = jobinfoK.StartDate,
                    EndDate = jobinfoK.EndDate,
                    MaterialName = jobinfoK.MaterialName,
                    MaterialThickness = jobinfoK.MaterialThickness,
                    NumberOfJobs = jobinfoK.NumberOfJobs,
                    Unit = jobinfoK.Unit,
                    HorizontalCopySize = jobinfoK.HorizontalCopySize,
                    HorizontalJobSize = jobinfoK.HorizontalJobSize,
                    VerticalCopySize = jobinfoK.VerticalCopySize,
                    VerticalJobSize = jobinfoK.VerticalJobSize,
                    AppName = jobinfoK.AppName,
                    AppVersion = jobinfoK.AppVersion,
                    MachineFirmwareID = jobinfoK.MachineFirmwareID,
                    MachineModel = jobinfoK.MachineModel,
                    MachineRomRevision = jobinfoK.MachineRomRevision,
                    JobKey = jobinfoK.JobKey,
                    MachineID = jobinfoK.MachineID,
                    JobStatusDescription = jsd.JobStatusDescription,
                    TotalOutputJobCompleted = jobinfoK.TotalOutputJobCompleted
                });

                // Orders by JobKey with the flag false, exactly as every other method here does.
                // The final null means no filter predicate is applied.
                return await ExecutePagingResultAsync(jobinfoJobDesc, pageNumber, pageSize, new SuOrderExpression<Entities.ExportDataModel.SuBaseJobHeaderExport>(p => p.JobKey, false), null);
            }
            catch (Exception ex)
            {
                // Only the exception message goes to the log, not its stack trace or inner
                // exception, so the text names which query failed but not where.
                _logger.LogError($"Failed to get all job info logs: {ex.Message}");
                // Callers must check for null before reading the page; the failure details exist
                // only in the log.
                return null;
            }
        }


        /// <summary>
        /// Returns jobs whose whole run lies inside the given window: StartDate must be at or after
        /// jobStartDate, and EndDate must be at or before jobEndDate.
        /// </summary>
        public async Task<SuPageResults<SuBaseJobHeaderExport>> GetAllJobInfoByDate(DateTime jobStartDate, DateTime jobEndDate, int pageNumber, int pageSize)
        {
            try

            {
                // Same join and projection as GetAll. Each method builds its own copy, so adding
                // or removing an exported column means editing every method in this class.
                var jobinfoJobDesc = _applicationDBContext.JobInfoLogs.Join(_applicationDBContext.JobStatusDescs,

                jobinfoK => jobinfoK.JobStatus,
                jsd => jsd.JobStatus,
                (jobinfoK, jsd) => new SuBaseJobHeaderExport()
                {
                    JobName = jobinfoK.JobName,
                    CopiesPerJob = jobinfoK.CopiesPerJob,
                    StartDate = jobinfoK.StartDate,
                    EndDate = jobinfoK.EndDate,
                    MaterialName = jobinfoK.MaterialName,
                    MaterialThickness = jobinfoK.MaterialThickness,
                    NumberOfJobs = jobinfoK.NumberOfJobs,
                    Unit = jobinfoK.Unit,
                    HorizontalCopySize = jobinfoK.HorizontalCopySize,
                    HorizontalJobSize = jobinfoK.HorizontalJobSize,
                    VerticalCopySize = jobinfoK.VerticalCopySize,
                    VerticalJobSize = jobinfoK.VerticalJobSize,
                    AppName = jobinfoK.AppName,
                    AppVersion = jobinfoK.AppVersion,
                    MachineFirmwareID = jobinfoK.MachineFirmwareID,
                    MachineModel = jobinfoK.MachineModel,
                    MachineRomRevision = jobinfoK.MachineRomRevision,
                    JobKey = jobinfoK.JobKey,
                    MachineID = jobinfoK.MachineID,
                    JobStatusDescription = jsd.JobStatusDescription,
                    TotalOutputJobCompleted = jobinfoK.TotalOutputJobCompleted
                });

                // Both bounds are inclusive and each is checked against a different column.
                // Example: with a window from 08:00 to 17:00, a job running 09:00 to 17:00
                // matches; a job running 16:00 to 18:00 is excluded because its EndDate passes the
                // upper bound; and a job running 07:00 to 10:00 is excluded because it started
                // before the lower bound. Jobs that merely overlap the window are therefore not
                // returned.
                return await ExecutePagingResultAsync(jobinfoJobDesc, pageNumber, pageSize, new SuOrderExpression<SuBaseJobHeaderExport>(p => p.JobKey, false), p => p.StartDate >= jobStartDate && p.EndDate <= jobEndDate);
            }
            catch (Exception ex)
            {
                // The message text differs per method, which is the only way to tell from the log
                // which filter combination failed.
                _logger.LogError($"Failed to get all job info logs by date : {ex.Message}");
                return null;
            }
        }

        /// <summary>
        /// Looks up jobs by exact JobName equality; no partial or wildcard matching is done by this
        /// predicate.
        /// </summary>
        public async Task<SuPageResults<SuBaseJobHeaderExport>> GetAllJobInfoByJobName(string jobName, int pageNumber, int pageSize)
        {
            try

            {
                // Identical join to GetAll; only the predicate passed below distinguishes this
                // query.
                var jobinfoJobDesc = _applicationDBContext.JobInfoLogs.Join(_applicationDBContext.JobStatusDescs,

                jobinfoK => jobinfoK.JobStatus,
                jsd => jsd.JobStatus,
                (jobinfoK, jsd) => new SuBaseJobHeaderExport()
                {
                    JobName = jobinfoK.JobName,
                    CopiesPerJob = jobinfoK.CopiesPerJob,
                    StartDate = jobinfoK.StartDate,
                    EndDate = jobinfoK.EndDate,
                    MaterialName = jobinfoK.MaterialName,
                    MaterialThickness = jobinfoK.MaterialThickness,
                    NumberOfJobs = jobinfoK.NumberOfJobs,
                    Unit = jobinfoK.Unit,
                    HorizontalCopySize = jobinfoK.HorizontalCopySize,
                    HorizontalJobSize = jobinfoK.HorizontalJobSize,
                    VerticalCopySize = jobinfoK.VerticalCopySize,
                    VerticalJobSize = jobinfoK.VerticalJobSize,
                    AppName = jobinfoK.AppName,
                    AppVersion = jobinfoK.AppVersion,
                    MachineFirmwareID = jobinfoK.MachineFirmwareID,
                    MachineModel = jobinfoK.MachineModel,
                    MachineRomRevision = jobinfoK.MachineRomRevision,
                    JobKey = jobinfoK.JobKey,
                    MachineID = jobinfoK.MachineID,
                    JobStatusDescription = jsd.JobStatusDescription,
                    TotalOutputJobCompleted = jobinfoK.TotalOutputJobCompleted
                });

                // Plain equality on the projected JobName, with the same JobKey ordering. Whether
                // letter case matters depends on how the underlying query provider and data source
                // compare strings, not on this code.
                return await ExecutePagingResultAsync(jobinfoJobDesc, pageNumber, pageSize, new SuOrderExpression<SuBaseJobHeaderExport>(p => p.JobKey, false), p => p.JobName == jobName);
            }
            catch (Exception ex)
            {
                // Failure is reported the same way as in the other methods: logged message, null
                // result.
                _logger.LogError($"Failed to get all job info logs by job name: {ex.Message}");
                return null;
            }
        }

        /// <summary>
        /// Combines the date window of GetAllJobInfoByDate with the exact job-name match, so a row
        /// must pass both tests.
        /// </summary>
        public async Task<SuPageResults<SuBaseJobHeaderExport>> GetAllJobInfoByJobNameAndDate(string jobName, DateTime jobStartDate, DateTime jobEndDate, int pageNumber, int pageSize)
        {
            try

            {
                // Same projection again; the filter below reads the copied StartDate, EndDate and
                // JobName from it.
                var jobinfoJobDesc = _applicationDBContext.JobInfoLogs.Join(_applicationDBContext.JobStatusDescs,

                jobinfoK => jobinfoK.JobStatus,
                jsd => jsd.JobStatus,
                (jobinfoK, jsd) => new SuBaseJobHeaderExport()
                {
                    JobName = jobinfoK.JobName,
                    CopiesPerJob = jobinfoK.CopiesPerJob,
                    StartDate = jobinfoK.StartDate,
                    EndDate = jobinfoK.EndDate,
                    MaterialName = jobinfoK.MaterialName,
                    MaterialThickness = jobinfoK.MaterialThickness,
                    NumberOfJobs = jobinfoK.NumberOfJobs,
                    Unit = jobinfoK.Unit,
                    HorizontalCopySize = jobinfoK.HorizontalCopySize,
                    HorizontalJobSize = jobinfoK.HorizontalJobSize,
                    VerticalCopySize = jobinfoK.VerticalCopySize,
                    VerticalJobSize = jobinfoK.VerticalJobSize,
                    AppName = jobinfoK.AppName,
                    AppVersion = jobinfoK.AppVersion,
                    MachineFirmwareID = jobinfoK.MachineFirmwareID,
                    MachineModel = jobinfoK.MachineModel,
                    MachineRomRevision = jobinfoK.MachineRomRevision,
                    JobKey = jobinfoK.JobKey,
                    MachineID = jobinfoK.MachineID,
                    JobStatusDescription = jsd.JobStatusDescription,
                    TotalOutputJobCompleted = jobinfoK.TotalOutputJobCompleted
                });

                // The window test and the name test are joined with &&, so a job with the
                // requested name that ends after jobEndDate is still excluded, and so is a job
                // inside the window with any other name.
                return await ExecutePagingResultAsync(jobinfoJobDesc, pageNumber, pageSize, new SuOrderExpression<SuBaseJobHeaderExport>(p => p.JobKey, false), p => (p.StartDate >= jobStartDate && p.EndDate <= jobEndDate) && (p.JobName == jobName));
            }
            catch (Exception ex)
            {
                // Logged and converted to null like the other lookups.
                _logger.LogError($"Failed to get all job info logs by job name and date : {ex.Message}");
                return null;
            }
        }

        /// <summary>
        /// Requires an exact MachineID match and an exact JobName match together; neither filter is
        /// optional here.
        /// </summary>
        public async Task<SuPageResults<SuBaseJobHeaderExport>> GetAllJobinfoByJobNameAndMachineID(string jobName, string machineID, int pageNumber, int pageSize)
        {
            try

            {
                // Same join on JobStatus; rows with no status description are left out before the
                // filter is ever applied.
                var jobinfoJobDesc = _applicationDBContext.JobInfoLogs.Join(_applicationDBContext.JobStatusDescs,

                jobinfoK => jobinfoK.JobStatus,
                jsd => jsd.JobStatus,
                (jobinfoK, jsd) => new SuBaseJobHeaderExport()
                {
                    JobName = jobinfoK.JobName,
                    CopiesPerJob = jobinfoK.CopiesPerJob,
                    StartDate = jobinfoK.StartDate,
                    EndDate = jobinfoK.EndDate,
                    MaterialName = jobinfoK.MaterialName,
                    MaterialThickness = jobinfoK.MaterialThickness,
                    NumberOfJobs = jobinfoK.NumberOfJobs,
                    Unit = jobinfoK.Unit,
                    HorizontalCopySize = jobinfoK.HorizontalCopySize,
                    HorizontalJobSize = jobinfoK.HorizontalJobSize,
                    VerticalCopySize = jobinfoK.VerticalCopySize,
                    VerticalJobSize = jobinfoK.VerticalJobSize,
                    AppName = jobinfoK.AppName,
                    AppVersion = jobinfoK.AppVersion,
                    MachineFirmwareID = jobinfoK.MachineFirmwareID,
                    MachineModel = jobinfoK.MachineModel,
                    MachineRomRevision = jobinfoK.MachineRomRevision,
                    JobKey = jobinfoK.JobKey,
                    MachineID = jobinfoK.MachineID,
                    JobStatusDescription = jsd.JobStatusDescription,
                    TotalOutputJobCompleted = jobinfoK.TotalOutputJobCompleted
                });

                // Both equality tests must hold. A row for the right machine with a different job
                // name, or the right name on another machine, is left out.
                return await ExecutePagingResultAsync(jobinfoJobDesc, pageNumber, pageSize, new SuOrderExpression<SuBaseJobHeaderExport>(p => p.JobKey, false), p => (p.MachineID == machineID) && (p.JobName == jobName));
            }
            catch (Exception ex)
            {
                // Logged and converted to null, so callers cannot tell an error from this lookup
                // apart from other failures except through the log.
                _logger.LogError($"Failed to get all job info logs by jobname and machine id: {ex.Message}");
                return null;
            }
        }

        /// <summary>
        /// Despite the logStamp parameter names, the window is checked against the job's StartDate
        /// and EndDate, exactly as in the date-based methods; no separate timestamp column is
        /// consulted.
        /// </summary>
        public async Task<SuPageResults<SuBaseJobHeaderExport>> GetAllJobinfoByJobNameMachineIdAndLogStamp(string jobName, string machineID, DateTime logStampStart, DateTime logStampEnd, int pageNumber, int pageSize)
        {
            try

            {
                // Same join and projection; MachineID, JobName, StartDate and EndDate copied here
                // are the fields the predicate below tests.
                var jobinfoJobDesc = _applicationDBContext.JobInfoLogs.Join(_applicationDBContext.JobStatusDescs,

                jobinfoK => jobinfoK.JobStatus,
                jsd => jsd.JobStatus,
                (jobinfoK, jsd) => new SuBaseJobHeaderExport()
                {
                    JobName = jobinfoK.JobName,
                    CopiesPerJob = jobinfoK.CopiesPerJob,
                    StartDate = jobinfoK.StartDate,
                    EndDate = jobinfoK.EndDate,
                    MaterialName = jobinfoK.MaterialName,
                    MaterialThickness = jobinfoK.MaterialThickness,
                    NumberOfJobs = jobinfoK.NumberOfJobs,
                    Unit = jobinfoK.Unit,
                    HorizontalCopySize = jobinfoK.HorizontalCopySize,
                    HorizontalJobSize = jobinfoK.HorizontalJobSize,
                    VerticalCopySize = jobinfoK.VerticalCopySize,
                    VerticalJobSize = jobinfoK.VerticalJobSize,
                    AppName = jobinfoK.AppName,
                    AppVersion = jobinfoK.AppVersion,
                    MachineFirmwareID = jobinfoK.MachineFirmwareID,
                    MachineModel = jobinfoK.MachineModel,
                    MachineRomRevision = jobinfoK.MachineRomRevision,
                    JobKey = jobinfoK.JobKey,
                    MachineID = jobinfoK.MachineID,
                    JobStatusDescription = jsd.JobStatusDescription,
                    TotalOutputJobCompleted = jobinfoK.TotalOutputJobCompleted
                });

                // All three conditions must hold at once: the run lies inside the inclusive
                // window, MachineID matches, and JobName matches. Narrowing on any one of them can
                // only shrink the result relative to the two-filter methods.
                return await ExecutePagingResultAsync(jobinfoJobDesc, pageNumber, pageSize, new SuOrderExpression<SuBaseJobHeaderExport>(p => p.JobKey, false), p => (p.StartDate >= logStampStart && p.EndDate <= logStampEnd) && (p.MachineID == machineID) && (p.JobName == jobName));
            }
            catch (Exception ex)
            {
                // Logged and converted to null like the other methods.
                _logger.LogError($"Failed to get all job info logs by jobname,machine id and date: {ex.Message}");
                return null;
            }
        }

        /// <summary>
        /// Single-filter lookup by exact MachineID, with the same JobKey ordering as the rest of
        /// the class.
        /// </summary>
        public async Task<SuPageResults<SuBaseJobHeaderExport>> GetAllJobinfoByMachineID(string machineID, int pageNumber, int pageSize)
        {
            try

            {
                // Same join as GetAll; the machine filter is applied afterwards to the projected
                // rows.
                var jobinfoJobDesc = _applicationDBContext.JobInfoLogs.Join(_applicationDBContext.JobStatusDescs,

                jobinfoK => jobinfoK.JobStatus,
                jsd => jsd.JobStatus,
                (jobinfoK, jsd) => new SuBaseJobHeaderExport()
                {
                    JobName = jobinfoK.JobName,
                    CopiesPerJob = jobinfoK.CopiesPerJob,
                    StartDate = jobinfoK.StartDate,
                    EndDate = jobinfoK.EndDate,
                    MaterialName = jobinfoK.MaterialName,
                    MaterialThickness = jobinfoK.MaterialThickness,
                    NumberOfJobs = jobinfoK.NumberOfJobs,
                    Unit = jobinfoK.Unit,
                    HorizontalCopySize = jobinfoK.HorizontalCopySize,
                    HorizontalJobSize = jobinfoK.HorizontalJobSize,
                    VerticalCopySize = jobinfoK.VerticalCopySize,
                    VerticalJobSize = jobinfoK.VerticalJobSize,
                    AppName = jobinfoK.AppName,
                    AppVersion = jobinfoK.AppVersion,
                    MachineFirmwareID = jobinfoK.MachineFirmwareID,
                    MachineModel = jobinfoK.MachineModel,
                    MachineRomRevision = jobinfoK.MachineRomRevision,
                    JobKey = jobinfoK.JobKey,
                    MachineID = jobinfoK.MachineID,
                    JobStatusDescription = jsd.JobStatusDescription,
                    TotalOutputJobCompleted = jobinfoK.TotalOutputJobCompleted
                });

                // Equality against the MachineID copied from the log row, not against any column
                // of the status table.
                return await ExecutePagingResultAsync(jobinfoJobDesc, pageNumber, pageSize, new SuOrderExpression<SuBaseJobHeaderExport>(p => p.JobKey, false), p => p.MachineID == machineID);
            }
            catch (Exception ex)
            {
                // Logged and converted to null like the other methods.
                _logger.LogError($"Failed to get all job info logs by machine id: {ex.Message}");
                return null;
            }
        }

        /// <summary>
        /// Machine-scoped form of the date window: a job must belong to the given machine and run
        /// entirely within logStampStart to logStampEnd, compared against its StartDate and
        /// EndDate.
        /// </summary>
        public async Task<SuPageResults<SuBaseJobHeaderExport>> GetAllJobinfoByMachineIDAndLogStamp(string machineID, DateTime logStampStart, DateTime logStampEnd, int pageNumber, int pageSize)
        {
            try

            {
                // Same join and projection as the other methods; keep it in step with them when
                // exported columns change.
                var jobinfoJobDesc = _applicationDBContext.JobInfoLogs.Join(_applicationDBContext.JobStatusDescs,

                jobinfoK => jobinfoK.JobStatus,
                jsd => jsd.JobStatus,
                (jobinfoK, jsd) => new SuBaseJobHeaderExport()
                {
                    JobName = jobinfoK.JobName,
                    CopiesPerJob = jobinfoK.CopiesPerJob,
                    StartDate = jobinfoK.StartDate,
                    EndDate = jobinfoK.EndDate,
                    MaterialName = jobinfoK.MaterialName,
                    MaterialThickness = jobinfoK.MaterialThickness,
                    NumberOfJobs = jobinfoK.NumberOfJobs,
                    Unit = jobinfoK.Unit,
                    HorizontalCopySize = jobinfoK.HorizontalCopySize,
                    HorizontalJobSize = jobinfoK.HorizontalJobSize,
                    VerticalCopySize = jobinfoK.VerticalCopySize,
                    VerticalJobSize = jobinfoK.VerticalJobSize,
                    AppName = jobinfoK.AppName,
                    AppVersion = jobinfoK.AppVersion,
                    MachineFirmwareID = jobinfoK.MachineFirmwareID,
                    MachineModel = jobinfoK.MachineModel,
                    MachineRomRevision = jobinfoK.MachineRomRevision,
                    JobKey = jobinfoK.JobKey,
                    MachineID = jobinfoK.MachineID,
                    JobStatusDescription = jsd.JobStatusDescription,
                    TotalOutputJobCompleted = jobinfoK.TotalOutputJobCompleted
                });

                // Inclusive window on StartDate and EndDate combined with exact MachineID
                // equality. A job on this machine that starts inside the window but ends after
                // logStampEnd is not returned.
                return await ExecutePagingResultAsync(jobinfoJobDesc, pageNumber, pageSize, new SuOrderExpression<SuBaseJobHeaderExport>(p => p.JobKey, false), p => (p.StartDate >= logStampStart && p.EndDate <= logStampEnd) && (p.MachineID == machineID));
            }
            catch (Exception ex)
            {
                // Logged and converted to null like the other methods, which ends the class's
                // uniform error handling.
                _logger.LogError($"Failed to get all job info logs by machine id and date: {ex.Message}");
                return null;
            }
        }

    }
}
