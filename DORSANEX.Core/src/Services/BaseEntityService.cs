/*
 * Wraps a repository to provide create, read, update and delete for any id-carrying DTO, sending a
 * notification after each write. Reads pass straight to the repository without notification, and
 * every member is virtual so subclasses can change either step.
 */
using System.Linq;
using DORSANEX.Core.Repository;
using DORSANEX.Core.Notification;

using DORSANEX.Core.Contracts;

namespace DORSANEX.Core.Services
{
    public class BaseEntityService<TDto> : IEntityService<TDto> where TDto : IIdContainer
    {
        protected readonly IRepository<TDto> repository;
        protected readonly INotificationService<TDto> notificationService;
        public BaseEntityService(IRepository<TDto> repository, INotificationService<TDto> notificationService)
        {
            this.repository = repository;
            this.notificationService = notificationService;
        }

        public virtual TDto Add(TDto dto)
        {
            // Notification runs only after the repository call returns, so a throwing write sends
            // nothing, and subscribers receive the repository's returned object rather than the
            // input.
            var newEntity = repository.Add(dto);
            notificationService.EntityAdded(newEntity);
            return newEntity;
            
        }

        public virtual void Delete(long id)
        {
            repository.Delete(id);
            // Only the id is reported, because the repository's Delete returns nothing.
            notificationService.EntityDeleted(id);
        }

        public virtual IQueryable<TDto> Get()
        {
            return repository.Get();
        }

        public virtual TDto Get(long id)
        {
            return repository.Get(id);
        }

        public virtual TDto Update(TDto dto)
        {
            var entity = repository.Update(dto);
            notificationService.EntityUpdated(entity);
            return entity;  
        }
    }
}
