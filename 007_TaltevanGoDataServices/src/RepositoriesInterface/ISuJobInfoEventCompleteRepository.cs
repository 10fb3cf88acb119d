/*
 * Job-info event-complete contract with one paged query that takes a sort key string, a filter
 * expression over SuJobInfoEventCompleteMo, then pageNumber and pageSize, returning one
 * SuPageResults page.
 */
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore.Metadata.Internal;
using Taltevan.GoData.Entities.Model;
using Taltevan.GoData.Entities.Model.ApiResponse;
using Taltevan.GoData.Entities.Model.PageViewingModel;

namespace Taltevan.GoData.Services.RepositoriesInterface
{
    public interface ISuJobInfoEventCompleteRepository : ISuBaseRepository<SuJobInfoEventCompleteMo>
    {
        Task<SuPageResults<SuJobInfoEventCompleteMo>> GetAllJobEventData(string sortParam,
            Expression<Func<SuJobInfoEventCompleteMo, bool>> filter, int pageNumber, int pageSize);
    }
}
