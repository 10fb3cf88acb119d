/*
 * Looks up, stores and refreshes API key records through the shared context. Execute and UpdateKey
 * both match on the exact Key string, SaveKey adds and saves a new record in one step, and paged
 * listing is refused.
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
    public class SuGetApiKeyQuery : SuBaseRepository<SuApiKeyMo>, ISuGetApiKeyQuery
    {
        public SuGetApiKeyQuery(SuGoDataDBContexts context, ISuLoggerManager logger, IMapper mapper)
            : base(context, logger, mapper)
        {

        }

        public async Task<SuApiKeyMo> Execute(string providedApiKey)
        {
            try
            {
                // Returns null when no record holds exactly this key; database errors reach the
                // caller unchanged.
                return await _applicationDBContext.ApiKeys.Where(k => k.Key == providedApiKey).FirstOrDefaultAsync();
            }
            catch (Exception)
            {

                throw;
            }
        }

        public override Task<SuPageResults<SuApiKeyMo>> GetAll(int pageNumber, int pageSize)
        {
            // Every call fails at once, so this type cannot serve where a paged listing of keys is
            // expected.
            throw new NotSupportedException();
        }

        public async Task<bool> SaveKey(SuApiKeyMo apiKey)
        {
            try
            {
                await Add(apiKey);
                // The base SaveChanges returns -1 after logging a failure and 0 when nothing was
                // written, and both give false; a failure in Add is rethrown rather than turned
                // into false.
                return await SaveChanges() > 0;
            }
            catch (Exception)
            {

                throw;
            }
        }

        public async Task<bool> UpdateKey(string providedApiKey)
        {
            try
            {
                SuApiKeyMo apiKey = await _applicationDBContext.ApiKeys.Where(k => k.Key == providedApiKey).FirstOrDefaultAsync();
                if (apiKey != null)
                {
                    // Refreshes the Created stamp with local server time and saves at once; an
                    // unknown key or any exception yields false.
                    apiKey.Created = DateTime.Now;
                    _applicationDBContext.Entry(apiKey).State = EntityState.Modified;
                    return await SaveChanges() > 0;
                }
                else
                {
                    return false;
                }
               
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
