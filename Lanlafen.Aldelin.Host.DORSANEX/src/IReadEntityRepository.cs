namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Reads entities (or their view DTOs) by id: Get throws for an unknown id, TryGet returns null.
/// </summary>
public interface IReadEntityRepository<out TEntity>
{
    IQueryable<TEntity> Get();
    TEntity Get(long id);
    TEntity TryGet(long id);
}
