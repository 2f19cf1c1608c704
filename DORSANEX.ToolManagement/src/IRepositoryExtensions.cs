/*
 * Adds bulk-delete and add-or-update helpers to repositories of Id-carrying entities; deletes go
 * through the repository's per-id Delete one call per item, and add-or-update picks Add or Update
 * from the Id.
 */
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Repository;
using System.Linq.Expressions;
using Lanlafen.Core;
using Lanlafen.Orm;

public static class IRepositoryExtensions
{
    public static void DeleteMany<TEntity>(this IRepositoryBase<TEntity, TEntity> repository, IEnumerable<long> ids) where TEntity : IIdContainer
    {
        ids.ForEach(repository.Delete);
    }

    public static void DeleteMany<TEntity>(this IRepositoryBase<TEntity, TEntity> repository, IEnumerable<TEntity> entities) where TEntity : IIdContainer
    {
        entities.ForEach(x => repository.Delete(x.Id));
    }

    public static void DeleteManyWhere<TEntity>(this IRepositoryBase<TEntity, TEntity> repository, Expression<Func<TEntity, bool>> predicate)
        where TEntity: IIdContainer
    {
        // Loads the matching entities via Get and Where, then deletes each one by Id in its own
        // call.
        repository.Get()
            .Where(predicate)
            .ForEach(x => repository.Delete(x.Id));
    }

    public static TEntity AddOrUpdate<TEntity>(this IRepositoryBase<TEntity, TEntity> repository, TEntity entity, IEnumerable<long> existIds) where TEntity : IIdContainer
    {
        // An Id missing from existIds counts as new, e.g. Id 5 with existIds {1, 2} is added.
        if (!entity.Id.In(existIds))
        {
            return repository.Add(entity);
        }

        return repository.Update(entity);
    }

    public static TEntity AddOrUpdate<TEntity>(this IRepositoryBase<TEntity, TEntity> repository, TEntity entity) where TEntity : IIdContainer
    {
        // A default Id (zero) marks an entity not yet stored.
        if (entity.Id == default)
        {
            return repository.Add(entity);
        }

        return repository.Update(entity);
    }
}
