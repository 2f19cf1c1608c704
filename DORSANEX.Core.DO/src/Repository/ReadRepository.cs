/*
 * Read-only access to view DTOs of one entity type. Entities are fetched through the context's
 * session and converted by the entity mapper: as a projected query for the full list, and one
 * object at a time for lookups by id.
 */
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Mapping;
using DORSANEX.Core.Repository;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Lanlafen.Orm;

namespace DORSANEX.Core.DO.Repository
{
    public class ReadRepository<TEntity, TViewDto> : IReadRepository<TViewDto>
        where TEntity : Entity, IIdContainer
        where TViewDto : IIdContainer
    {
        protected readonly IDatabaseContext dbContext;
        protected readonly IMapperBase<TEntity, TViewDto> entityMapper;

        public ReadRepository(IDatabaseContext dbContext, IMapperBase<TEntity, TViewDto> entityMapper)
        {
            this.dbContext = dbContext;
            this.entityMapper = entityMapper;
        }

        public virtual TViewDto Get(long id)
        {
            // Uses Single, whereas TryGet uses SingleOrDefault and checks for null, so only TryGet
            // handles an absent id by returning false.
            return this.entityMapper.Map(this.dbContext.Session.Query.Single<TEntity>(id));
        }

        public virtual IQueryable<TViewDto> Get()
        {
            return this.entityMapper.MapQuery(this.dbContext.Session.Query.All<TEntity>());
        }

        public virtual bool TryGet(long id, [NotNullWhen(true)] out TViewDto dto)
        {
            var entity = this.dbContext.Session.Query.SingleOrDefault<TEntity>(id);
            if (entity is not null)
            {
                dto = this.entityMapper.Map(entity);
                return true;
            }
            dto = default;
            return false;
        }
    }
}
