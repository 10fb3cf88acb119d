using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;

namespace Taltevan.GoData.Data.EntityUpdates
{
	/// <summary>
	/// Hands each added or modified entity to the ISuEntityPropertyUpdateService&lt;T&gt; that the
	/// service provider holds for the entity's type; entities of types with none are left as they
	/// are.
	/// </summary>
	public class SuEntityUpdateService : ISuEntityUpdateService
	{
		private readonly IServiceProvider _serviceProvider;

		public SuEntityUpdateService(IServiceProvider serviceProvider)
		{
			_serviceProvider = serviceProvider;
		}

		public Task UpdateEntitiesAsync(ChangeTracker changeTracker)
		{
			foreach (EntityEntry entry in changeTracker.Entries().Where(e => e.State == EntityState.Added || e.State == EntityState.Modified).ToList())
			{
				Type serviceType = typeof(ISuEntityPropertyUpdateService<>).MakeGenericType(entry.Entity.GetType());
				object service = _serviceProvider.GetService(serviceType);
				if (service != null)
				{
					serviceType.GetMethod(nameof(ISuEntityPropertyUpdateService<object>.UpdateEntity)).Invoke(service, new[] { entry.Entity });
				}
			}
			return Task.CompletedTask;
		}
	}
}
