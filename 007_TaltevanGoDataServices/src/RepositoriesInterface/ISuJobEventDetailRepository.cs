/*
 * Job event detail contract: one paged query that takes a sort key string and a filter expression,
 * and one unpaged list of event errors ordered by a sort key string.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Taltevan.GoData.Entities.Model;
using Taltevan.GoData.Entities.Model.PageViewingModel;
using Taltevan.GoData.Entities.Model.ApiResponse;

namespace Taltevan.GoData.Services.RepositoriesInterface
{
    public interface ISuJobEventDetailRepository : ISuBaseRepository<SuJobEventDetail>
    {
        Task<SuPageResults<SuJobEventDetail>> GetAllJobEventDetails(string sortParam,
            Expression<Func<SuJobEventDetail, bool>> filter, int pageNumber, int pageSize);
        Task<IEnumerable<SuJobEventDetail>> GetAllEventErrors(string sortParam);
    }
}
