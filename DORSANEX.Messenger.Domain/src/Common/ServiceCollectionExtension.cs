/*
 * Registers the mapper, factory and DTO repository for an entity and DTO pair with dependency
 * injection, so IRepository of the DTO resolves to the generic DTO repository.
 */
using DORSANEX.Core.Contracts;
using DORSANEX.Core.Repository;

using Microsoft.Extensions.DependencyInjection;

using Lanlafen.Orm;

namespace DORSANEX.Messenger.Domain.Common
{
    public static class ServiceCollectionExtension
    {
        public static IServiceCollection
            AddEntityMapper<TMapper, TEntity, TDto>(this IServiceCollection services)
            where TMapper : class, IMapperBase<TEntity, TDto> where TEntity : Entity, IIdContainer
            where TDto : IIdContainer
        {
            // The interface registration resolves the concrete TMapper singleton, so both service
            // types share one instance and its compiled mapping is built once.
            return services.AddSingleton<TMapper>()
                .AddSingleton<IMapperBase<TEntity, TDto>>(x => x.GetRequiredService<TMapper>());
        }

        public static IServiceCollection AddEntityFactory<TFactory, TEntity, TDto>(
            this IServiceCollection services)
            where TFactory : class, IEntityFactory<TEntity, TDto> where TEntity : Entity, IIdContainer
            where TDto : IIdContainer
        {
            return services.AddScoped<IEntityFactory<TEntity, TDto>, TFactory>();
        }

        public static IServiceCollection AddDtoRepository<TEntity, TDto>(this IServiceCollection services)
            where TEntity : Entity, IIdContainer where TDto : IIdContainer
        {
            // Scoped, so each scope gets its own repository; the factory, the entity repository
            // and the mapper must be registered as well.
            return services.AddScoped<IRepository<TDto>, DtoRepositoryBase<TEntity, TDto>>();
        }
    }
}
