/*
 * Export queries over SuBaseJobHeaderExport rows that filter by job name, machine ID and date or
 * log-stamp ranges, singly or combined; each takes pageNumber then pageSize and returns one
 * SuPageResults page.
 */
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Taltevan.GoData.Entities.Model;
using Taltevan.GoData.Entities.Model.PageViewingModel;
using Taltevan.GoData.Entities.ReportObjects;
using Taltevan.GoData.Entities.Model.ApiResponse;
using Taltevan.GoData.Entities.ExportDataModel;

namespace Taltevan.GoData.Services.RepositoriesInterface
{
    public interface ISuJobHeaderExportRepository : ISuBaseRepository<SuBaseJobHeaderExport>
    {
        /// <summary>
        /// Filters on job name, a string, rather than on a job ID or key.
        /// </summary>
        Task<SuPageResults<SuBaseJobHeaderExport>> GetAllJobInfoByJobName(string jobName, int pageNumber, int pageSize);
        Task<SuPageResults<SuBaseJobHeaderExport>> GetAllJobInfoByDate(DateTime jobStartDate, DateTime jobEndDate, int pageNumber, int pageSize);
        Task<SuPageResults<SuBaseJobHeaderExport>> GetAllJobInfoByJobNameAndDate(string jobName, DateTime jobStartDate, DateTime jobEndDate, int pageNumber, int pageSize);
        /// <summary>
        /// Machine ID is one string here, unlike the list parameters of the report repository.
        /// </summary>
        Task<SuPageResults<SuBaseJobHeaderExport>> GetAllJobinfoByMachineID(string machineID, int pageNumber, int pageSize);
        Task<SuPageResults<SuBaseJobHeaderExport>> GetAllJobinfoByJobNameAndMachineID(string jobName, string machineID, int pageNumber, int pageSize);
        /// <summary>
        /// Its range parameters are named as log stamps, while the date methods above use job start
        /// and end dates.
        /// </summary>
        Task<SuPageResults<SuBaseJobHeaderExport>> GetAllJobinfoByJobNameMachineIdAndLogStamp(string jobName, string machineID, DateTime logStampStart, DateTime logStampEnd, int pageNumber, int pageSize);
        Task<SuPageResults<SuBaseJobHeaderExport>> GetAllJobinfoByMachineIDAndLogStamp(string machineID, DateTime logStampStart, DateTime logStampEnd, int pageNumber, int pageSize);
    }
}
