using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Exceptions;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Reads entities of one type from the session held by the database context.
/// </summary>
public sealed class ReadDataObjectsRepository<TEntity> : IReadEntityRepository<TEntity> where TEntity : Entity
{
    private readonly IDatabaseContext context;

    public ReadDataObjectsRepository(IDatabaseContext context)
    {
        this.context = context;
    }

    public IQueryable<TEntity> Get()
    {
        return context.Session.Query.All<TEntity>();
    }

    public TEntity Get(long id)
    {
        // SingleOrDefault by key yields null for an unknown id; Get turns that into
        // EntityNotFoundException, while TryGet returns the null.
        var entity = context.Session.Query.SingleOrDefault<TEntity>(id);
        if (entity == null)
        {
            throw new EntityNotFoundException<TEntity>(id);
        }
        return entity;
    }

    public TEntity TryGet(long id)
    {
        return context.Session.Query.SingleOrDefault<TEntity>(id);
    }
}
