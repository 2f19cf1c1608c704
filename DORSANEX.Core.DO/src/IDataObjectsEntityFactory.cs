/*
 * Contract for creating an entity from a DTO.
 */
namespace DORSANEX.Core.DO
{
	public interface IDataObjectsEntityFactory<TEntity, TDto>
	{
		TEntity Build(TDto dto);
	}
}
