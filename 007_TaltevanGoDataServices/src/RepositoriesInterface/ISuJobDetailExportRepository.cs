/*
 * Export queries over SuBaseJobDetailExport rows, filtered by job ID, machine ID, job key or a
 * log-stamp range, alone or combined; every method takes pageNumber then pageSize last and returns
 * one SuPageResults page.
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
    public interface ISuJobDetailExportRepository : ISuBaseRepository<SuBaseJobDetailExport>
    {
        Task<SuPageResults<SuBaseJobDetailExport>> GetDetailEventLogByJobID(string jobID, int pageNumber, int pageSize);
        Task<SuPageResults<SuBaseJobDetailExport>> GetDetailEventLogByMachineID(string machineID, int pageNumber, int pageSize);
        /// <summary>
        /// The job key is a Guid, unlike the string job ID taken by the methods before and after
        /// it.
        /// </summary>
        Task<SuPageResults<SuBaseJobDetailExport>> GetDetailEventLogByJobKey(Guid jobKey, int pageNumber, int pageSize);
        /// <summary>
        /// The range arrives as two DateTime values, start first and end second.
        /// </summary>
        Task<SuPageResults<SuBaseJobDetailExport>> GetDetailEventLogByLogStamp(DateTime logStampStart, DateTime logStampEnd, int pageNumber, int pageSize);
        Task<SuPageResults<SuBaseJobDetailExport>> GetDetailEventLogByJobIDAndLogStamp(string jobId, DateTime logStampStart, DateTime logStampEnd, int pageNumber, int pageSize);
        Task<SuPageResults<SuBaseJobDetailExport>> GetDetailEventLogByMachineIDAndLogStamp(string machineID, DateTime logStampStart, DateTime logStampEnd, int pageNumber, int pageSize);
        Task<SuPageResults<SuBaseJobDetailExport>> GetDetailEventLogByJobIDAndMachineID(string jobId, string machineID, int pageNumber, int pageSize);
        /// <summary>
        /// Narrowest query here: job ID, machine ID and a log-stamp range together.
        /// </summary>
        Task<SuPageResults<SuBaseJobDetailExport>> GetDetailEventLogByJobIdMachineIdAndLogStamp(string jobId, string machineID, DateTime logStampStart, DateTime logStampEnd, int pageNumber, int pageSize);


    }
}
