/*
 * Combines reading and editing of one entity type with change notifications. Reads query the
 * context's session and map entities to view DTOs, and writes go through the entity factory. Each
 * successful add, update or delete publishes the resulting view DTO or id to the notification
 * service. Edits load the target entity with Single before changing it.
 */
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Mapping;
using DORSANEX.Core.Notification;
using DORSANEX.Core.Repository;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Lanlafen.Orm;

namespace DORSANEX.Core.DO.Repository
{
    /// <summary>
    /// Repository base with <see cref="IReadRepository{TViewDto}"/> and <see cref="IEditRepository{TInputDto, TOutputDto}"/> implementation.
    /// Contains base logic to work with Data Objects session
    /// <a href="https://dataobjects.net/articles/dataobjectsnet/upgrade-to-57/#persistence-session-and-persistent-replica-management">Link to session management documentation</a>.
    /// </summary>
    public class RepositoryBase<TEntity, TViewDto, TInputDto> : IReadRepository<TViewDto>, IEditRepository<TInputDto, TViewDto>, IRepositoryBase<TViewDto, TInputDto>
        where TEntity : Entity, IIdContainer
        where TViewDto : IIdContainer
        where TInputDto : IIdContainer
    {
        protected readonly IDatabaseContext dbContext;
        protected readonly IEntityFactory<TEntity, TInputDto> entityFactory;
        protected readonly IMapperBase<TEntity, TViewDto> entityMapper;
        protected readonly INotificationService<TViewDto> notificationService;

        public RepositoryBase(IDatabaseContext dbContext, IEntityFactory<TEntity, TInputDto> entityFactory, IMapperBase<TEntity, TViewDto> entityMapper, INotificationService<TViewDto> notificationService)
        {
            this.dbContext = dbContext;
            this.entityFactory = entityFactory;
            this.entityMapper = entityMapper;
            this.notificationService = notificationService;
        }

        public virtual TViewDto Get(long id)
        {
            var entity = this.dbContext.Session.Query.Single<TEntity>(id);
            return this.entityMapper.Map(entity);
        }

        public virtual IQueryable<TViewDto> Get()
        {
            var entities = this.dbContext.Session.Query.All<TEntity>();
            return this.entityMapper.MapQuery(entities);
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

        public virtual TViewDto Add(TInputDto dto)
        {
            if (dto is null) throw new ArgumentNullException(nameof(dto));

            // For factories based on EntityFactoryBase, Build runs Validate, ConstructEntity and
            // InternalUpdate with isCreation true in that order, so a validation failure throws
            // before any entity exists.
            var createdEntity = this.entityFactory.Build(dto);
            var viewDto = this.entityMapper.Map(createdEntity);

            // Notification comes after mapping so subscribers receive the view DTO, and it is
            // skipped when Build throws.
            this.notificationService.EntityAdded(viewDto);
            return viewDto;
        }

        public virtual TViewDto Update(TInputDto dto)
        {
            if (dto is null) throw new ArgumentNullException(nameof(dto));

            var entity = this.dbContext.Session.Query.Single<TEntity>(dto.Id);
            // The factory writes the input DTO onto the loaded entity; for EntityFactoryBase
            // subclasses it validates first, then calls InternalUpdate with isCreation false.
            this.entityFactory.Update(entity, dto);

            var viewDto = this.entityMapper.Map(entity);

            this.notificationService.EntityUpdated(viewDto);
            return viewDto;
        }

        public virtual void Delete(long id)
        {
            var entity = this.dbContext.Session.Query.Single<TEntity>(id);

            // Removal happens before the notification, and only the id is published, since no view
            // DTO is mapped for a deleted entity.
            entity.Remove();

            this.notificationService.EntityDeleted(id);
        }
    }
}
