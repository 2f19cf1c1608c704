/*
 * Adds Update, which copies a DTO's values onto an existing entity, to the data-object factory
 * contract.
 */
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO;
using Lanlafen.Orm;

namespace DORSANEX.Audit.Entities.Common;

public interface IEntityFactory<TEntity, TDto> : IDataObjectsEntityFactory<TEntity, TDto>
    where TEntity : IEntity, IIdContainer
    where TDto : IIdContainer
{
    void Update(TEntity entity, TDto dto);
}
