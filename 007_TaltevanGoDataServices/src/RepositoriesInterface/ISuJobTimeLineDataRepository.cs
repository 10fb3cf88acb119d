/*
 * Paged timeline queries over SuJobTimeLineDataMo by a single date, a date range, or a month or
 * year plus an int adjustment; each ends with pageNumber and pageSize.
 */
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Taltevan.GoData.Entities.Model;
using Taltevan.GoData.Entities.Model.PageViewingModel;
using Taltevan.GoData.Entities.Model.ApiResponse;

namespace Taltevan.GoData.Services.RepositoriesInterface
{
    public interface ISuJobTimeLineDataRepository : ISuBaseRepository<SuJobTimeLineDataMo>
    {
        Task<SuPageResults<SuJobTimeLineDataMo>> GetJobTimeLineEventByDate(DateTime dateFilter, int pageNumber, int pageSize);
        Task<SuPageResults<SuJobTimeLineDataMo>> GetJobTimeLineEventByDateRange(DateTime startDate, DateTime endDate, int pageNumber, int pageSize);
        /// <summary>
        /// Pairs a month DateTime with an int adjustment, as the year method below pairs a year
        /// DateTime with its own.
        /// </summary>
        Task<SuPageResults<SuJobTimeLineDataMo>> GetJobTimeLineEventByDateMonth(DateTime dateMonth, int monthAdjustment, int pageNumber, int pageSize);
        Task<SuPageResults<SuJobTimeLineDataMo>> GetJobTimeLineEventByDateYear(DateTime dateYear, int yearAdjustment, int pageNumber, int pageSize);
    }
}
