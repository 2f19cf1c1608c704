/*
 * Presents an entity repository as a repository of DTOs: reads come from the entity repository and
 * pass through the mapper, and DTO writes go through the entity factory. Queries keep the mapper's
 * expression so the projection stays inside the IQueryable, while single and array reads use the
 * compiled mapping.
 */
using System;
using System.Linq;

using DORSANEX.Core.Contracts;
using DORSANEX.Core.Repository;

using Lanlafen.Orm;

namespace DORSANEX.Messenger.Domain.Common
{
    public class DtoRepositoryBase<TEntity, TDto>
        : IRepository<TDto> where TEntity : Entity, IIdContainer where TDto : IIdContainer
    {
        private readonly IEntityFactory<TEntity, TDto> entityFactory;
        private readonly IRepository<TEntity> entityRepository;

        private readonly IMapperBase<TEntity, TDto> entityMapper;

        public virtual TDto Add(TDto dto)
        {
            if (dto == null) {
                throw new ArgumentNullException(nameof(dto));
            }

            // The factory builds a new entity filled from the DTO, and the returned DTO is mapped
            // back from that entity, not taken from the input.
            var entity = entityFactory.Build(dto);
            return entityMapper.Map(entity);
        }

        public virtual void Delete(long id)
        {
            entityRepository.Delete(id);
        }

        public virtual void Delete(long[] idList)
        {
            entityRepository.Delete(idList);
        }

        public virtual void Delete(TDto[] entities)
        {
            entityRepository.Delete(entities.Select(x => x.Id).ToArray());
        }

        public virtual IQueryable<TDto> Get()
        {
            // Select takes the expression rather than a delegate, so the mapping becomes part of
            // the query and the provider can translate it.
            var result = entityRepository.Get().Select(entityMapper.MapExpression);
            return result;
        }

        public virtual TDto Get(long id)
        {
            return entityMapper.Map(entityRepository.Get(id));
        }

        public virtual TDto[] Get(long[] idArray)
        {
            // ToArray loads the entities first, so the compiled Map then runs in memory on each
            // one.
            return entityRepository.Get(idArray).ToArray().Select(entityMapper.Map).ToArray();
        }

        public virtual bool TryGet(long id, out TDto dto)
        {
            // An out parameter must be set on every path; dto stays default when no entity is
            // found.
            dto = default;

            var flag = entityRepository.TryGet(id, out var entity);

            if (flag) {
                dto = entityMapper.Map(entity);
            }

            return flag;
        }

        public virtual TDto Update(TDto dto)
        {
            if (dto == null) {
                throw new ArgumentNullException(nameof(dto));
            }

            var entity = entityRepository.Get(dto.Id);
            entityFactory.Update(entity, dto);

            return entityMapper.Map(entity);
        }

        public virtual TDto[] Update(TDto[] dtoArray)
        {
            if (dtoArray == null) {
                throw new ArgumentNullException(nameof(dtoArray));
            }

            var ids = dtoArray.Select(x => x.Id).ToArray();
            var entities = entityRepository.Get(ids).ToArray();

            // Each DTO goes through the single-item Update, which loads its entity by Id again.
            return dtoArray.Select(Update).ToArray();
        }

        public DtoRepositoryBase(IEntityFactory<TEntity, TDto> entityFactory, IRepository<TEntity> entityRepository,
            IMapperBase<TEntity, TDto> entityMapper)
        {
            this.entityFactory = entityFactory;
            this.entityRepository = entityRepository;
            this.entityMapper = entityMapper;
        }
    }
}
