/*
 * Configuration repository contract that adds one update taking a whole SuConfigurationMo and
 * reporting success as a bool.
 */
using System.Threading.Tasks;
using Taltevan.GoData.Entities.Model;

namespace Taltevan.GoData.Services.RepositoriesInterface
{
    public interface ISuConfigurationRepository : ISuBaseRepository<SuConfigurationMo>
    {
        Task<bool> UpdateConfigurationSettings(SuConfigurationMo configurationUpdate);
    }
}
