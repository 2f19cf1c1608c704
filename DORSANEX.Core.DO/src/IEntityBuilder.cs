/*
 * Contract for creating an entity within a given ORM session.
 */
using Lanlafen.Orm;

namespace DORSANEX.Core.DO
{
	public interface IEntityBuilder<TEntity>
	{
		TEntity Build(Session session);
	}
}
