/*
 * Builds paged timelines of job events. Each query method filters RealTimeEventLogs by calendar
 * day, month, range or year, inner-joins each event to JobInfoLogs on JobKey, and projects the
 * pair into one SuJobTimeLineDataMo. The projected rows go to the base class's
 * ExecutePagingResultAsync with the same eight-event-ID predicate and an ordering on
 * LogDateTimeStamp, so the four methods differ only in their date test. GetAll reuses the range
 * method with unbounded dates. Every method logs and returns null instead of throwing when
 * anything fails.
 */
using AutoMapper;
using Taltevan.GoData.Data;
using Taltevan.GoData.Entities.Model;
using Taltevan.GoData.Entities.Model.ApiResponse;
using Taltevan.GoData.Entities.Model.PageViewingModel;
using Taltevan.GoData.LoggerService;
using Taltevan.GoData.Services.RepositoriesInterface;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Taltevan.GoData.Services.Repositories
{
    public class SuJobTimeLineDataRepository : SuBaseRepository<SuJobTimeLineDataMo>, ISuJobTimeLineDataRepository
    {

        public SuJobTimeLineDataRepository(SuGoDataDBContexts context,
          ISuLoggerManager logger,
           IMapper mapper) : base(context, logger, mapper)
        { }

        /// <summary>
        /// The timeline over every date: the date range query with no bounds, so the projection,
        /// event filter and ordering are the same.
        /// </summary>
        public override Task<SuPageResults<SuJobTimeLineDataMo>> GetAll(int pageNumber, int pageSize)
        {
            // DateTime.MinValue.Date and DateTime.MaxValue.Date are the first and last possible
            // days, so the inclusive range test in GetJobTimeLineEventByDateRange passes every
            // stored stamp and no row is dropped by date.
            return GetJobTimeLineEventByDateRange(DateTime.MinValue, DateTime.MaxValue, pageNumber, pageSize);
        }

        public async Task<SuPageResults<SuJobTimeLineDataMo>> GetJobTimeLineEventByDate(DateTime dateFilter,int pageNumber,
            int pageSize)
        {
            try
            {

                // Both sides are cut to midnight with .Date, so an event matches on its calendar
                // day whatever its time, and the time part of dateFilter is ignored. The join is
                // an inner join: an event whose JobKey has no JobInfoLogs row is left out, and a
                // JobKey with several JobInfoLogs rows yields one timeline row per match.
                var query = _applicationDBContext.RealTimeEventLogs.Where(x => x.LogStamp.Date == dateFilter.Date)
                    .Join(_applicationDBContext.JobInfoLogs,
                    reallog => reallog.JobKey,
                    jobInfo => jobInfo.JobKey,
                    (reallog, jobInfo) => new SuJobTimeLineDataMo
                    {
                        JobName = jobInfo.JobName,
                        LogDateTimeStamp = reallog.LogStamp,
                        AppName = jobInfo.AppName,
                        AppVersion = jobInfo.AppVersion,
                        MachineModel = jobInfo.MachineModel,
                        MachineID = jobInfo.MachineID,
                        JobKey = jobInfo.JobKey,
                        eventID = reallog.EventID
                    });

                // The event filter tests the projected eventID after the join and is passed to the
                // paging helper rather than added to the Where above. The same eight IDs are
                // listed in all four methods, so a change to the set must be made in each one.
                System.Linq.Expressions.Expression<Func<SuJobTimeLineDataMo, bool>> predicate 
                    = p => p.eventID == 1001 || p.eventID == 1002 || p.eventID == 1012 || p.eventID == 1013 || p.eventID == 1021 || p.eventID == 1022 || p.eventID == 1023 || p.eventID == 1024;

                // The ordering key is the event's own LogStamp, carried as LogDateTimeStamp. The
                // flag passed with it is the same in every method, so all four timelines come back
                // in the same order.
                return await ExecutePagingResultAsync(query, pageNumber, pageSize,new Entities.Helpers.SuOrderExpression<SuJobTimeLineDataMo>(p=>p.LogDateTimeStamp,true), predicate);

            }
            catch (Exception ex)
            {
                _logger.LogError($"Failed to get time line jobs by date: {ex.Message}");
                return null;
            }
        }

        public async Task<SuPageResults<SuJobTimeLineDataMo>> GetJobTimeLineEventByDateMonth(DateTime dateMonth, int monthAdjustment,int pageNumber,int pageSize)
        {
            try
            {

                // Both the month and the year of the adjusted date are compared, since the month
                // alone would match that month in every year. For a January date with a
                // monthAdjustment of -1, AddMonths gives December, so the test needs month 12 and
                // the previous year. An adjustment of 0 keeps the month of dateMonth itself.
                var query = _applicationDBContext.RealTimeEventLogs.Where(p => p.LogStamp.Date.Month == dateMonth.AddMonths(monthAdjustment).Date.Month
                && p.LogStamp.Date.Year == dateMonth.AddMonths(monthAdjustment).Date.Year)
                        .Join(_applicationDBContext.JobInfoLogs,
                    reallog => reallog.JobKey,
                    jobInfo => jobInfo.JobKey,
                    (reallog, jobInfo) => new SuJobTimeLineDataMo
                    {
                        JobName = jobInfo.JobName,
                        LogDateTimeStamp = reallog.LogStamp,
                        AppName = jobInfo.AppName,
                        AppVersion = jobInfo.AppVersion,
                        MachineModel = jobInfo.MachineModel,
                        MachineID = jobInfo.MachineID,
                        JobKey = jobInfo.JobKey,
                        eventID = reallog.EventID
                    });


                System.Linq.Expressions.Expression<Func<SuJobTimeLineDataMo, bool>> predicate
                    = p => p.eventID == 1001 || p.eventID == 1002 || p.eventID == 1012 || p.eventID == 1013 || p.eventID == 1021 || p.eventID == 1022 || p.eventID == 1023 || p.eventID == 1024;

                return await ExecutePagingResultAsync(query, pageNumber, pageSize,new Entities.Helpers.SuOrderExpression<SuJobTimeLineDataMo>(p=>p.LogDateTimeStamp,true),predicate);

            }
            catch (Exception ex)
            {
                _logger.LogError($"Failed to get time line jobs by date month: {ex.Message}");
                return null;
            }
        }

        public async Task<SuPageResults<SuJobTimeLineDataMo>> GetJobTimeLineEventByDateRange(DateTime startDate, DateTime endDate,int pageNumber,int pageSize)
        {
            try
            {

                // Both ends are compared at day level and are inclusive, so every event on
                // endDate's day counts even when endDate carries a time. If startDate falls on a
                // later day than endDate, no event passes.
                var query = _applicationDBContext.RealTimeEventLogs.Where(p => p.LogStamp.Date >= startDate.Date && p.LogStamp.Date <= endDate.Date)
                    .Join(_applicationDBContext.JobInfoLogs,
                    reallog => reallog.JobKey,
                    jobInfo => jobInfo.JobKey,
                    (reallog, jobInfo) => new SuJobTimeLineDataMo
                    {
                        JobName = jobInfo.JobName,
                        LogDateTimeStamp = reallog.LogStamp,
                        AppName = jobInfo.AppName,
                        AppVersion = jobInfo.AppVersion,
                        MachineModel = jobInfo.MachineModel,
                        MachineID = jobInfo.MachineID,
                        JobKey = jobInfo.JobKey,
                        eventID = reallog.EventID
                    });


                System.Linq.Expressions.Expression<Func<SuJobTimeLineDataMo, bool>> predicate
                     = p => p.eventID == 1001 || p.eventID == 1002 || p.eventID == 1012 || p.eventID == 1013 || p.eventID == 1021 || p.eventID == 1022 || p.eventID == 1023 || p.eventID == 1024;
                return await ExecutePagingResultAsync(query, pageNumber, pageSize, new Entities.Helpers.SuOrderExpression<SuJobTimeLineDataMo>(p => p.LogDateTimeStamp, true), predicate);

            }
            catch (Exception ex)
            {
                _logger.LogError($"Failed to get time line jobs by date range: {ex.Message}");
                return null;
            }
        }

        public async Task<SuPageResults<SuJobTimeLineDataMo>> GetJobTimeLineEventByDateYear(DateTime dateYear, int yearAdjustment,int pageNumber,int pageSize)
        {
            try
            {
                // Only the year of the adjusted date is compared. A yearAdjustment of -1 selects
                // every event from the year before dateYear's, and 0 selects the year of dateYear
                // itself.
                var query = _applicationDBContext.RealTimeEventLogs.Where(p => p.LogStamp.Date.Year == dateYear.AddYears(yearAdjustment).Date.Year)
                        .Join(_applicationDBContext.JobInfoLogs,
                    reallog => reallog.JobKey,
                    jobInfo => jobInfo.JobKey,
                    (reallog, jobInfo) => new SuJobTimeLineDataMo
                    {
                        JobName = jobInfo.JobName,
                        LogDateTimeStamp = reallog.LogStamp,
                        AppName = jobInfo.AppName,
                        AppVersion = jobInfo.AppVersion,
                        MachineModel = jobInfo.MachineModel,
                        MachineID = jobInfo.MachineID,
                        JobKey = jobInfo.JobKey,
                        eventID = reallog.EventID
                    });


                System.Linq.Expressions.Expression<Func<SuJobTimeLineDataMo, bool>> predicate
                     = p => p.eventID == 1001 || p.eventID == 1002 || p.eventID == 1012 || p.eventID == 1013 || p.eventID == 1021 || p.eventID == 1022 || p.eventID == 1023 || p.eventID == 1024;
                return await ExecutePagingResultAsync(query, pageNumber, pageSize, new Entities.Helpers.SuOrderExpression<SuJobTimeLineDataMo>(p => p.LogDateTimeStamp, true), predicate);

            }
            catch (Exception ex)
            {
                // Each method's log line names its own variant, so failures of the four queries
                // can be told apart in the log. The null result itself carries no error detail.
                _logger.LogError($"Failed to get time line jobs by date year: {ex.Message}");
                return null;
            }
        }
    }
}
