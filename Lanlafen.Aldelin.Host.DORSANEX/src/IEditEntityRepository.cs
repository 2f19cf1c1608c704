namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Adds, updates and deletes entities from input DTOs; Add and Update return the entity id.
/// </summary>
public interface IEditEntityRepository<in TEntity>
{
    void Delete(long id);
    long Add(TEntity entity);
    long Update(TEntity entity);
}
