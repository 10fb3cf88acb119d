using Taltevan.GoData.Entities.Model;

namespace Taltevan.GoData.Services.RepositoriesInterface
{
    /// <summary>
    /// Job status descriptions, paged through the base repository.
    /// </summary>
    public interface ISuJobStatusRepository : ISuBaseRepository<SuJobStatusDescMo>
    {
    }
}
