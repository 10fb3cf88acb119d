using System;
using System.Threading.Tasks;
using Taltevan.GoData.Services.RepositoriesInterface;

namespace Taltevan.GoData.Services.UnitOfWork
{
    /// <summary>
    /// Groups every repository behind one object; disposing it ends the shared work session.
    /// </summary>
    public interface ISuUnitOfWork : IDisposable
    {
        /// <summary>
        /// To View the GetApiKey Interface query
        /// </summary>
        ISuGetApiKeyQuery GetApiKeyQuery { get; }

        /// <summary>
        /// View the FrontEnd Job Event Detail Repository
        /// </summary>
        ISuJobEventDetailRepository JobEventDetailRepository { get; }    

        /// <summary>
        /// To View the Job Info Event Complete Repository
        /// </summary>
        ISuJobInfoEventCompleteRepository JobInfoEventCompleteRepository { get; }

        /// <summary>
        /// To View the Job Info Logs Report Repository
        /// </summary>
        ISuJobInfoLogsReportRepository JobInfoLogsReport { get; }

        /// <summary>
        /// To View the Job Info Repository
        /// </summary>
        ISuJobInfoRepository JobInfoRespository { get; }
        /// <summary>
        /// Gives access to job status data.
        /// </summary>
        ISuJobStatusRepository JobStatusRepository { get; }

        /// <summary>
        /// To View the Job Time Lime Data Repository
        /// </summary>
        ISuJobTimeLineDataRepository JobTimeLineDataRepository { get; }

        /// <summary>
        /// To View the Real Time Event Log Repository
        /// </summary>
        ISuRealTimeEventLogRepository RealTimeEventLog { get; }

        /// <summary>
        /// To View the Real Time Event Log Report Repository
        /// </summary>
        ISuRealTimeEventLogReportRepository RealTimeEventLogReport { get; }
        
        /// <summary>
        /// To View the Export Job Info
        /// </summary>
        ISuJobHeaderExportRepository JobHeaderExportRepository { get; }

        /// <summary>
        /// To View the Export Detail Job Info
        /// </summary>
        ISuJobDetailExportRepository JobDetailExportRepository { get; }

        /// <summary>
        /// To view the Configuration Page
        /// </summary>
        ISuConfigurationRepository ConfigurationRepository { get; }

        /// <summary>
        /// Calls to save all repository operations. Returns the total of affected rows.
        /// </summary>
        /// <returns></returns>
        Task<int> SaveChanges();
    }
}
