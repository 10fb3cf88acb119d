/*
 * Contract for SuJobInfoLogsMo job log rows: paged queries by job name, machine ID, their lists
 * and date ranges; unpaged date-based lists; updates keyed by job name and Guid key; counts;
 * deletes by machine; and lookups of distinct machine IDs, models and the first job start date.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Taltevan.GoData.Entities.Model;
using Taltevan.GoData.Entities.Model.ApiResponse;
using Taltevan.GoData.Entities.Model.PageViewingModel;

namespace Taltevan.GoData.Services.RepositoriesInterface
{
    public interface ISuJobInfoRepository : ISuBaseRepository<SuJobInfoLogsMo>
    {
        Task<SuPageResults<SuJobInfoLogsMo>> GetAllEventData(int pageNumber, int pageSize);

        Task<SuPageResults<SuJobInfoLogsMo>> GetAllEventDataByJobName(string jobName, int pageNumber, int pageSize);

        Task<SuPageResults<SuJobInfoLogsMo>> GetAllEventDataByMachineID(string machineID, int pageNumber, int pageSize);

        Task<SuPageResults<SuJobInfoLogsMo>> GetAllEventDataByJobNameAndMachineID(string jobName, string machineID, int pageNumber, int pageSize);

        /// <summary>
        /// The list methods take several job names or machine IDs per call, where the methods above
        /// take one each.
        /// </summary>
        Task<SuPageResults<SuJobInfoLogsMo>> GetAllEventDataByJobNames(List<string> jobNames, int pageNumber, int pageSize);
        Task<SuPageResults<SuJobInfoLogsMo>> GetAllEventsDataByJobNamesAndDate(List<string> jobNames, DateTime jobStartDate, DateTime jobEndDate, int pageNumber, int pageSize);
        Task<SuPageResults<SuJobInfoLogsMo>> GetAllEventsDataByMachineIDsAndDate(List<string> machineIDs, DateTime jobStartDate, DateTime jobEndDate, int pageNumber, int pageSize);

        Task<SuPageResults<SuJobInfoLogsMo>> GetAllEventsDataByDate(DateTime jobStartDate, DateTime jobEndDate, int pageNumber, int pageSize);
        Task<SuPageResults<SuJobInfoLogsMo>> GetAllEventDataByJobNamesAndMachineIDs(List<string> jobNames, List<string> machineIDs, int pageNumber, int pageSize);

        Task<SuPageResults<SuJobInfoLogsMo>> GetAllEventDataByMachineIDs(List<string> machineIDs, int pageNumber, int pageSize);

        /// <summary>
        /// These four return a whole List with no paging parameters, so every match comes back in
        /// one result.
        /// </summary>
        Task<List<SuJobInfoLogsMo>> GetAllEventDataByDate(DateTime dateFilter);
        Task<List<SuJobInfoLogsMo>> GetAllEventDataByDateRange(DateTime startDate, DateTime endDate);
        /// <summary>
        /// Pairs a month DateTime with an int adjustment, as the year method below pairs a year
        /// DateTime with its own adjustment.
        /// </summary>
        Task<List<SuJobInfoLogsMo>> GetAllEventDataByDateMonth(DateTime dateMonth, int monthAdjustment);
        Task<List<SuJobInfoLogsMo>> GetAllEventDataByDateYear(DateTime dateYear, int yearAdjustment);

        /// <summary>
        /// Both updates pick the job by name and Guid key, take the same update DTO and report
        /// success as a bool.
        /// </summary>
        Task<bool> UpdateJobInfoLogAtStartOfOutput(string jobName, Guid jobKey, Entities.UpdateObjects.SuJobInfoLogsForUpdateDTO updateEntity);

        Task<bool> UpdateJobInfoLogStatusAndEndDate(string jobName, Guid jobKey, Entities.UpdateObjects.SuJobInfoLogsForUpdateDTO updateEntity);

        Task<int> GetTotalCountOfJobRun();
        /// <summary>
        /// This check and CheckIfJobNameExists return an int from their task, not a bool.
        /// </summary>
        Task<int> CheckJobInfoIfOutputStarted(Guid jobKey, string jobName);

        Task<int> GetTotalCountOfCompletedJobs();

        Task<int> GetTotalCountOfIncompleteJobs();

        Task<int> CheckIfJobNameExists(string jobName);

        Task<bool> UpdateJobInfoLogTotalJobOutputDone(string jobName, Guid jobKey);

        //Get All unique MachineID and pass it into the front-end for filtering
        Task<List<string>> GetAllUniqueDeviceMachineID();
        
        //Get All unique Model and pass it into the front-end for filtering
        Task<List<string>> GetAllUniqueDeviceModel();

        /// <summary>
        /// Three deletes: one by a single machine ID, one for all rows, one by a list of machine
        /// IDs; each reports success as a bool.
        /// </summary>
        Task<bool> DeleteEventLogs(string machineID);

        Task<bool> DeleteAllEventLogsAsync();

        Task<bool> DeleteEventLogsByMachineID(List<string> machineID);
        /// <summary>
        /// Bundles counts in SuJobStatusCount, while GetJobStatusCount below returns one int for a
        /// given status number.
        /// </summary>
        Task <SuJobStatusCount> GetJobStatusCounts();
        Task<List<string>> GetDistinctMachineIDs();
        Task<List<SuJobInfoSelectedMachineDates>> GetJobsByMachineIDAndStatus(string selectedMachineID);
        /// <summary>
        /// Nullable DateTime, so the result can be null.
        /// </summary>
        Task<DateTime?> GetFirstJobStartDate();
        Task<int> GetJobStatusCount(int jobStatus);

    }
}
