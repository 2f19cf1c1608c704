/*
 * Contract for creating an entity from a DTO and updating an existing entity from one.
 */
using DORSANEX.Core.Contracts;
using Lanlafen.Orm;

namespace DORSANEX.Core.DO.Repository
{
	public interface IEntityFactory<TEntity, TDto>
		where TEntity : IEntity, IIdContainer
		where TDto : IIdContainer
	{
		TEntity Build(TDto dto);
		void Update(TEntity entity, TDto dto);
	}
}
