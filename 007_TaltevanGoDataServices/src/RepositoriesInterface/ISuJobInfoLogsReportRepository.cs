/*
 * Paged report queries over SuJobInfoLogsReport rows, filtered by a job date range, by lists of
 * job names or machine IDs, or by a list combined with the date range; each returns one
 * SuPageResults page.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Taltevan.GoData.Entities.Model;
using Taltevan.GoData.Entities.Model.PageViewingModel;
using Taltevan.GoData.Entities.ReportObjects;
using Taltevan.GoData.Entities.Model.ApiResponse;

namespace Taltevan.GoData.Services.RepositoriesInterface
{
    public interface ISuJobInfoLogsReportRepository : ISuBaseRepository<SuJobInfoLogsReport>
    {
        /// <summary>
        /// Takes a start and an end DateTime, start first.
        /// </summary>
        Task<SuPageResults<SuJobInfoLogsReport>> GetAllJobInfoByDate(DateTime jobStartDate, DateTime jobEndDate, int pageNumber, int pageSize);

        /// <summary>
        /// Both filters are lists, so several job names and machine IDs can be given in one call.
        /// </summary>
        Task<SuPageResults<SuJobInfoLogsReport>> GetAllJobInfoByJobNameAndMachineIDs(List<string> jobName, List<string> machineID, int pageNumber, int pageSize);

        Task<SuPageResults<SuJobInfoLogsReport>> GetAllJobInfoByMachineIDs(List<string> machineIDs, int pageNumber, int pageSize);

        Task<SuPageResults<SuJobInfoLogsReport>> GetAllJobInfoByJobNames(List<string> jobNames, int pageNumber, int pageSize);
        Task<SuPageResults<SuJobInfoLogsReport>> GetAllJobInfoByJobNamesAndDate(List<string> jobNames, DateTime jobStartDate, DateTime jobEndDate, int pageNumber, int pageSize);

        Task<SuPageResults<SuJobInfoLogsReport>> GetAllJobInfoByMachineIDsAndDate(List<string> machineIDs, DateTime jobStartDate, DateTime jobEndDate, int pageNumber, int pageSize);

    }
}
