/*
 * Serves job status descriptions a page at a time. GetAll hands the whole JobStatusDescs set, with
 * no filter, to the base class's paging helper along with the requested page number and size.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Taltevan.GoData.Data;
using Taltevan.GoData.Entities.Model;
using Taltevan.GoData.Entities.Model.ApiResponse;
using Taltevan.GoData.LoggerService;
using Taltevan.GoData.Services.RepositoriesInterface;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Taltevan.GoData.Services.Repositories
{
    public class SuJobStatusRepository : SuBaseRepository<SuJobStatusDescMo>, ISuJobStatusRepository
    {

        public SuJobStatusRepository(SuGoDataDBContexts context,
          ISuLoggerManager logger,
           IMapper mapper)
           : base(context, logger, mapper)
        {}

        public override async Task<SuPageResults<SuJobStatusDescMo>> GetAll(int pageNumber, int pageSize)
        {
            try
            {
                IQueryable<SuJobStatusDescMo> query = _applicationDBContext.JobStatusDescs;
               
                return await ExecutePagingResultAsync(query, pageNumber, pageSize);

            }
            catch (Exception ex)
            {
                // Any failure, including a database error, is logged with its message only and
                // becomes a null result, so callers must check for null rather than catch an
                // exception.
                _logger.LogError($"Failed to GetAllJobStatusDesc: {ex.Message}");
                return null;
            }
        }
    }
}
