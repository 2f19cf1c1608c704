/*
 * Entity storage addressed by long id, with single and batch get, update and delete, adding, and a
 * queryable view.
 */
using System.Linq;

namespace DORSANEX.Core.Repository;

public interface IRepository<TEntity>
{
    IQueryable<TEntity> Get();
    TEntity Get(long id);
    bool TryGet(long id, out TEntity entity);
    void Delete(long id);
    TEntity Add(TEntity entity);
    TEntity Update(TEntity entity);
    TEntity[] Get(long[] idArray);
    TEntity[] Update(TEntity[] dtoArray);
    void Delete(long[] idList);
    void Delete(TEntity[] entities);
}
