/*
 * API key repository contract that looks up, updates or saves keys, the first two by a provided
 * key string.
 */
using System.Linq.Expressions;
using System.Threading.Tasks;
using Taltevan.GoData.Entities.Model;

namespace Taltevan.GoData.Services.RepositoriesInterface
{
    public interface ISuGetApiKeyQuery : ISuBaseRepository<SuApiKeyMo>
    {
        Task<SuApiKeyMo> Execute(string providedApiKey);

        Task<bool> UpdateKey(string providedApiKey); 

        Task<bool> SaveKey(SuApiKeyMo apiKey);
    }
}
