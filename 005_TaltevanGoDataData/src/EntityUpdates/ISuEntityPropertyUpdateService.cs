/*
 * Contract for a service that changes properties of a single entity.
 */
namespace Taltevan.GoData.Data.EntityUpdates
{
	public interface ISuEntityPropertyUpdateService<T>
	{
		void UpdateEntity(T entity);
	}

}
