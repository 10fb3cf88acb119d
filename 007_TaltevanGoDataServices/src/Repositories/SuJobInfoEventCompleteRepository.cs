/*
 * Serves paged lists of job log events, each joined with its status description. GetAll forwards
 * to GetAllJobEventData with no sort and no filter. That method builds a query that joins
 * JobInfoLogs to JobStatusDescs on JobStatus and projects each pair into one flat model. It then
 * hands the query to the inherited ExecutePagingResultAsync with the page, the size, a sort string
 * that defaults to StartDate ascending, and the filter. Any exception is logged and turned into a
 * null result instead of being thrown.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Taltevan.GoData.Data;
using Taltevan.GoData.Entities.Model;
using Taltevan.GoData.Entities.Model.ApiResponse;
using Taltevan.GoData.Entities.Model.Base;
using Taltevan.GoData.Entities.Model.PageViewingModel;
using Taltevan.GoData.LoggerService;
using Taltevan.GoData.Services.RepositoriesInterface;
using System;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Taltevan.GoData.Services.Repositories
{
    public class SuJobInfoEventCompleteRepository : SuBaseRepository<SuJobInfoEventCompleteMo>, ISuJobInfoEventCompleteRepository
    {
        /// <summary>
        /// _applicationDBContext and _logger are used below but not declared here, so they come
        /// from the base class, which receives the context and logger through this constructor.
        /// </summary>
        public SuJobInfoEventCompleteRepository(SuGoDataDBContexts context, ISuLoggerManager logger, IMapper mapper) : base(context, logger, mapper) { }

        /// <summary>
        /// One page of all joined job events in the default order (StartDate ascending).
        /// </summary>
        public override async Task<SuPageResults<SuJobInfoEventCompleteMo>> GetAll(int pageNumber, int pageSize)
        {
            // Both null arguments are accepted downstream: the null sort becomes "StartDate Asc"
            // at the paging call, and the null filter is passed through unchanged.
            return await GetAllJobEventData(null, null, pageNumber, pageSize);
        }

        public async Task<SuPageResults<SuJobInfoEventCompleteMo>> GetAllJobEventData(string sortParam, Expression<Func<SuJobInfoEventCompleteMo, bool>> filter, int pageNumber, int pageSize)
        { 
            SuPageResults<SuJobInfoEventCompleteMo> LOJobInfoEventPageRes;
            try
            {
                // Normalising null to an empty string lets the single == "" check at the paging
                // call cover both cases. For example, null becomes "", which then becomes
                // "StartDate Asc".
                if (sortParam == null)
                    sortParam = "";

                // This is an inner join, so a log row whose JobStatus has no matching description
                // row is left out. A status with two description rows would list the log row
                // twice. The query is only composed here and runs later, inside the paging call.
                IQueryable<SuJobInfoEventCompleteMo> LOData = from jobinfolog in _applicationDBContext.JobInfoLogs
                                                              join jobstatid in _applicationDBContext.JobStatusDescs
                                                              on  jobinfolog.JobStatus equals jobstatid.JobStatus
                                                              select new SuJobInfoEventCompleteMo()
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
                                                                  JobStatusDescription = jobstatid.JobStatusDescription,
                                                                  TotalOutputJobCompleted = jobinfolog.TotalOutputJobCompleted

                                                              };
                // A caller's non-empty sortParam replaces the default ordering completely rather
                // than being added to it. The filter, which may be null, applies to the projected
                // model's properties.
                LOJobInfoEventPageRes = await ExecutePagingResultAsync(LOData, pageNumber, pageSize, sortParam == "" ? "StartDate Asc" : sortParam, filter);
            }
            catch (Exception exp)
            {
                // Only the exception message is logged, not its stack trace or inner exception.
                _logger.LogError($"Failed to  GetAllJobEventData: {exp.Message}");
                // Callers must check for null, because a failed query or paging call returns no
                // page object at all.
                LOJobInfoEventPageRes = null;
            }
            return LOJobInfoEventPageRes;
        }

    }
}
