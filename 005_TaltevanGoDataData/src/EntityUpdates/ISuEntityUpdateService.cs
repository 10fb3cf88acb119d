using Microsoft.EntityFrameworkCore.ChangeTracking;
using System.Threading.Tasks;

namespace Taltevan.GoData.Data.EntityUpdates
{
	/// <summary>
	/// Hook that processes the entities tracked by the given change tracker before changes are
	/// saved.
	/// </summary>
	public interface ISuEntityUpdateService
	{
		Task UpdateEntitiesAsync(ChangeTracker changeTracker);
	}
}
