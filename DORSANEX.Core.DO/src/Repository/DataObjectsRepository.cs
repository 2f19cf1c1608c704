/*
 * Exposes ORM entities of one type through IRepository by querying and removing them in the
 * session supplied by the database context. A lookup by a single id throws EntityNotFoundException
 * when the entity is absent. A lookup by several ids silently drops ids that are zero, missing or
 * removed. Add and Update return the entity without touching the session.
 */
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Exceptions;
using DORSANEX.Core.Repository;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Lanlafen.Orm;

namespace DORSANEX.Core.DO.Repository
{
    public sealed class DataObjectsRepository<TEntity> : IRepository<TEntity>
        where TEntity : Entity, IEntity, IIdContainer
    {
        private readonly IDatabaseContext context;

        public DataObjectsRepository(IDatabaseContext context)
        {
            this.context = context;
        }

        public IQueryable<TEntity> Get()
        {
            return context.Session.Query.All<TEntity>();
        }

        public TEntity Get(long id)
        {
            // SingleOrDefault by key gives null for an unknown id, which is turned into
            // EntityNotFoundException here; TryGet reports false instead.
            var entity = context.Session.Query.SingleOrDefault<TEntity>(id);

            if (entity is null)
            {
                throw new EntityNotFoundException<TEntity>(id);
            }

            return entity;
        }

        public bool TryGet(long id, out TEntity entity)
        {
            entity = context.Session.Query.SingleOrDefault<TEntity>(id);
            return entity is not null;
        }

        public TEntity[] Get(long[] idArray)
        {
            return GetMultipleByIdList(idArray).ToArray();
        }

        private IEnumerable<TEntity> GetMultipleByIdList(long[] idArray)
        {
            // Zero ids are skipped before any key is built, and nulls or removed entities coming
            // back from Many are dropped, so the result may be shorter than the input: for [5, 0,
            // 7] with no entity 7, only entity 5 comes back.
            var keys = idArray
                .Where(x => x != 0)
                .Select(x => Key.Create<TEntity>(context.Session.Domain, x));

            return context.Session.Query.Many<TEntity>(keys)
                .Where(x => x is not null && !x.IsRemoved)
                .ToArray();
        }

        public void Delete(long[] idList)
        {
            // Only the entities that GetMultipleByIdList finds are removed; unknown ids are
            // ignored rather than reported.
            Delete(GetMultipleByIdList(idList).ToArray());
        }

        public void Delete(TEntity[] entities)
        {
            this.context.Session.Remove(entities);
        }

        public void Delete(long id)
        {
            // Unlike the array overload, a missing id throws here, because Get(long) throws before
            // Remove is called.
            this.context.Session.Remove([Get(id)]);
        }

        public TEntity Add(TEntity entity)
        {
            return entity;
        }

        public TEntity Update(TEntity entity)
        {
            return entity;
        }

        public TEntity[] Update(TEntity[] dtoArray)
        {
            return dtoArray;
        }
    }
}
