/*
 * Groups the application's repositories around one database context so that they share change
 * tracking and are saved together. The constructor checks the context, then builds every
 * repository over that same context, logger and mapper. Each repository is exposed through a
 * read-only interface property. Work staged by any repository, such as a configuration update or
 * an added key, is written in a single SaveChanges call here, and Dispose releases the shared
 * context for all of them.
 */
using AutoMapper;
using Taltevan.GoData.Services.Repositories;
using Taltevan.GoData.Data;
using Taltevan.GoData.LoggerService;
using System;
using System.Threading.Tasks;
using Taltevan.GoData.Services.RepositoriesInterface;

namespace Taltevan.GoData.Services.UnitOfWork
{
    public class SuUnitOfWork : ISuUnitOfWork, IDisposable
    {
        /// <summary>
        /// Every repository below shares this context, so disposing it in Dispose leaves them all
        /// unusable.
        /// </summary>
        SuGoDataDBContexts _applicationDBContext;
        readonly ISuLoggerManager _logger;
        readonly IMapper _mapper;
        /// <summary>
        /// Unit of work Constructor
        /// </summary>
        /// <param name="applicationDBContext"></param>
        public SuUnitOfWork(SuGoDataDBContexts applicationDBContext, ISuLoggerManager logger, IMapper mapper)
        {
            try
            {
                // A null context throws here, and the catch below passes it on to the caller.
                _applicationDBContext = applicationDBContext ?? throw new ArgumentNullException(nameof(applicationDBContext));
                _logger = logger;
                _mapper = mapper;

                //Instantiate repositories
                JobTimeLineDataRepository = new SuJobTimeLineDataRepository(_applicationDBContext,_logger,_mapper);
                JobStatusRepository =  new SuJobStatusRepository(_applicationDBContext, _logger, _mapper);
                JobInfoEventCompleteRepository = new SuJobInfoEventCompleteRepository(_applicationDBContext, _logger, _mapper);
                JobEventDetailRepository = new SuJobEventDetailRepository(_applicationDBContext, _logger, _mapper);
                JobInfoRespository = new SuJobInfoRepository(_applicationDBContext, _logger, _mapper);
                JobInfoLogsReport =new SuJobInfoLogsReportRepository(_applicationDBContext, _logger, _mapper);
                RealTimeEventLogReport = new SuRealTimeEventLogReportRepository(_applicationDBContext, _logger, _mapper);
                RealTimeEventLog = new SuRealTimeEventLogRepository(_applicationDBContext, _logger, _mapper);

                GetApiKeyQuery = new SuGetApiKeyQuery(_applicationDBContext, _logger, _mapper);

                JobHeaderExportRepository = new SuJobHeaderExportRepository(_applicationDBContext, _logger, _mapper);

                JobDetailExportRepository = new SuJobDetailExportRepository(_applicationDBContext, _logger, _mapper);

                ConfigurationRepository = new SuConfigurationRepository(_applicationDBContext, _logger, _mapper);

            }
            catch (Exception)
            {
                // Rethrows unchanged, so a failure while building any repository stops
                // construction.
                throw;
            }

        }
        /// <summary>
        /// Private setters keep these fixed after construction; callers reach the repositories only
        /// through their interfaces.
        /// </summary>
        public ISuGetApiKeyQuery GetApiKeyQuery { get; private set; }
        public ISuJobEventDetailRepository JobEventDetailRepository { get; private set; }
        public ISuJobInfoEventCompleteRepository JobInfoEventCompleteRepository { get; private set; }
        public ISuJobInfoLogsReportRepository JobInfoLogsReport { get; private set; }
        public ISuJobInfoRepository JobInfoRespository { get; private set; }
        public ISuJobStatusRepository JobStatusRepository { get; private set; }
        public ISuJobTimeLineDataRepository JobTimeLineDataRepository { get; private set; }
        public ISuRealTimeEventLogRepository RealTimeEventLog { get; private set; }
        public ISuRealTimeEventLogReportRepository RealTimeEventLogReport { get; private set; }
        public ISuJobHeaderExportRepository JobHeaderExportRepository { get; private set; }
        public ISuJobDetailExportRepository JobDetailExportRepository { get; private set; }
        public ISuConfigurationRepository ConfigurationRepository { get; private set; }
        public void Dispose()
        {
            // Disposes the context that was passed in, so no other holder of that context should
            // use it afterwards.
            _applicationDBContext.Dispose();
        }

        public async Task<int> SaveChanges()
        {
            try
            {
                return await _applicationDBContext.SaveChangesAsync();
            }
            catch (Exception ex)
            {
                _logger.LogError($"Failed to SaveChanges: {ex.Message}");
                // Follows the same convention as the base repository: -1 after a logged failure,
                // otherwise the number of rows written, so 0 means nothing was pending.
                return -1;
            }
        }
    }
}
