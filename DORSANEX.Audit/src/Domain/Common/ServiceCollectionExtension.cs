/*
 * Registers the mapper, entity factory and DTO repository for one entity and DTO pair with the
 * dependency-injection container. The mapper is a singleton, while the factory and repository are
 * scoped.
 */
using Microsoft.Extensions.DependencyInjection;
using DORSANEX.Audit.Entities.Common;
using DORSANEX.Core.Repository;
using DORSANEX.Core.Contracts;
using Lanlafen.Orm;

namespace DORSANEX.Audit.Domain.Common;

public static class ServiceCollectionExtension
{
    /// <summary>
    /// The concrete mapper is registered once as a singleton, and the interface registration
    /// resolves that same instance, so both service types give one shared object.
    /// </summary>
    public static IServiceCollection AddEntityMapper<TMapper, TEntity, TDto>(this IServiceCollection services) 
        where TMapper : class, IMapperBase<TEntity, TDto>
        where TEntity : IEntity, IIdContainer
        where TDto : IIdContainer
        => services
            .AddSingleton<TMapper>()
            .AddSingleton<IMapperBase<TEntity, TDto>>(x => x.GetRequiredService<TMapper>());
    
    
    public static IServiceCollection AddEntityFactory<TFactory, TEntity, TDto>(this IServiceCollection services) 
        where TFactory : class, IEntityFactory<TEntity, TDto>
        where TEntity : IEntity, IIdContainer
        where TDto : IIdContainer
        => services
            .AddScoped<IEntityFactory<TEntity, TDto>, TFactory>();

    /// <summary>
    /// Resolving IRepository&lt;TDto&gt; needs the factory and mapper for the same pair, registered
    /// by the methods above, plus an IRepository&lt;TEntity&gt;.
    /// </summary>
    public static IServiceCollection AddDtoRepository<TEntity, TDto>(this IServiceCollection services) 
        where TEntity : IEntity, IIdContainer
        where TDto : IIdContainer
        => services
            .AddScoped<IRepository<TDto>, DtoRepositoryBase<TEntity, TDto>>();
}
