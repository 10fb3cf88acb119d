/*
 * Report queries over SuRealTimeEventLogReport rows: lookups by machine ID, log-stamp range, or
 * both are paged, while those by job ID or job key, alone or combined with machine or log-stamp,
 * return unpaged sequences.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Taltevan.GoData.Entities.Model;
using Taltevan.GoData.Entities.Model.ApiResponse;
using Taltevan.GoData.Entities.ReportObjects;

namespace Taltevan.GoData.Services.RepositoriesInterface
{
    public interface ISuRealTimeEventLogReportRepository : ISuBaseRepository<SuRealTimeEventLogReport>
    {
        /// <summary>
        /// Paged, unlike the job-based queries below that return a whole IEnumerable.
        /// </summary>
        Task<SuPageResults<SuRealTimeEventLogReport>> GetDetailEventLogByMachineID(string machineID, int pageNumber, int pageSize);

        //Get Job Detail by Job ID
        Task<IEnumerable<SuRealTimeEventLogReport>> GetDetailEventLogByJobID(string jobID);
        
        //Get Job Detail by Job Key
        Task<IEnumerable<SuRealTimeEventLogReport>> GetDetailEventLogByJobKeyAndEventDetailKey(Guid jobKey);

        //Get Job Detail by Log Stamp
        Task<SuPageResults<SuRealTimeEventLogReport>> GetDetailEventLogByLogStamp(DateTime logStampStart, DateTime logStampEnd, int pageNumber, int pageSize);

        /// <summary>
        /// Takes the same Guid job key as the key-and-event-detail-key query above, and likewise
        /// returns an unpaged sequence.
        /// </summary>
        Task<IEnumerable<SuRealTimeEventLogReport>> GetDetailEventLogByJobKey(Guid jobKey);

        Task<IEnumerable<SuRealTimeEventLogReport>> GetDetailEventLogByJobIDAndLogStamp(string jobId, DateTime logStampStart, DateTime logStampEnd);

        Task<SuPageResults<SuRealTimeEventLogReport>> GetDetailEventLogByMachineIDAndLogStamp(string machineID, DateTime logStampStart, DateTime logStampEnd, int pageNumber, int pageSize);

        /// <summary>
        /// Job ID and machine ID together, unpaged; the next method adds a log-stamp range.
        /// </summary>
        Task<IEnumerable<SuRealTimeEventLogReport>> GetDetailEventLogByJobIDAndMachineID(string jobId, string machineID);
        Task<IEnumerable<SuRealTimeEventLogReport>> GetDetailEventLogByJobIdMachineIdAndLogStamp(string jobId, string machineID, DateTime logStampStart, DateTime logStampEnd);
    }
}
