using System;
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Gateway;
using DORSANEX.Core.Mapping;
using DORSANEX.Core.Mapping.Cache;
using DORSANEX.Core.Mapping.Dto;
using DORSANEX.Core.Microservice.AuthorizationOptions;
using DORSANEX.Core.Repository;
using DORSANEX.Core.Repository.CacheProviders;
using DORSANEX.Core.Repository.CommandHandlers;
using DORSANEX.Core.Repository.Commands;
using DORSANEX.Core.DO.Repository;
using Microsoft.Extensions.DependencyInjection;
using Lanlafen.Orm.Configuration;

namespace DORSANEX.Core.DO;

/// <summary>
/// Extension methods for registering the Data Objects services.
/// </summary>
public static class StartupExtensions
{
    /// <summary>
    /// Adding the Data Objects.
    /// </summary>
    /// <param name="services"> Service collection.</param>
    /// <param name="configuration"> The configuration of domain.</param>
    /// <returns> DataObjectsStartupSetup dataObjectsStartupSetup. </returns>
    public static DataObjectsStartupSetup AddDorsanexDataObjects(
        this IServiceCollection services,
        Func<IServiceProvider, DomainConfiguration> configuration)
    {
        // Construction performs all base registrations immediately; the returned object only adds
        // more.
        return new DataObjectsStartupSetup(services, configuration);
    }
    
    public static DorsanexAuthorizationOptionsBuildEnd WithDataObjectGatewaySecurityTokenProvider(
        this DorsanexAuthorizationOptionsBuildStart optionsStart)
    {
        // Chooses the database-backed gateway security provider for the authorization options
        // builder.
        return optionsStart.WithGatewaySecurityTokenProvider<DataObjectsGatewaySecurityProvider>();
    }

    /// <summary>
    /// Body all for use mapping.
    /// </summary>
    /// <param name="services"> <inheritdoc cref="IServiceCollection"/> </param>
    /// <typeparam name="TMapper"> <inheritdoc cref="MapSetup{TEntity,TDto}"/> </typeparam>
    /// <typeparam name="TDto"> <inheritdoc cref="RepositoryBase{TEntity,TViewDto, TInputDto}"/> Input Dto type. </typeparam>
    /// <typeparam name="TEntity"> <inheritdoc cref="RepositoryBase{TEntity,TViewDto, TInputDto}"/> Database entity type. </typeparam>
    /// <returns> <inheritdoc cref="IServiceCollection"/> </returns>
    public static IServiceCollection WithDorsanexMapping<TMapper, TDto, TEntity>(this IServiceCollection services)
        where TMapper : MapSetup<TEntity, TDto>
        where TDto : class, IIdContainer
        where TEntity : class, IIdContainer
    {
        // All registrations are scoped and use Add, not TryAdd, so calling this twice for the same
        // types leaves duplicates, and single resolution picks the last.
        services.AddScoped<IRepository<TDto>, DtoRepository<TDto, TEntity>>();
        // The one TMapper type serves the entity map, the input map and the cache setup, but each
        // interface resolves its own scoped instance.
        services.AddScoped<IEntityMapSetup<TEntity, TDto>, TMapper>();
        services.AddScoped<IDtoMapSetup<TEntity, TDto>, TMapper>();
        services.AddScoped<IDtoCacheSetup<TDto>, TMapper>();
        services.AddScoped<IEntityMapper<TDto, TEntity>, EntityMapper<TDto, TEntity>>();
        // This factory needs the IEntityMapSetup registered above and an IDatabaseContext, so
        // resolution fails without AddDorsanexDataObjects.
        services.AddScoped<IDataObjectsEntityFactory<TEntity, TDto>, DataObjectsEntityFactory<TEntity, TDto>>();
        // Add, update and remove each get a command handler and a cache provider keyed by the
        // command type.
        services.AddScoped<RepositoryCommandHandler<Update<TDto>>, UpdateEntityCommandHandler<TDto>>();
        services.AddScoped<RepositoryCommandHandler<Add<TDto>>, AddEntityCommandHandler<TDto>>();
        services.AddScoped<RepositoryCommandHandler<Remove<TDto>>, RemoveEntityCommandHandler<TDto>>();
        services.AddScoped<RepositoryCommandCacheProvider<Add<TDto>>, AddCommandCacheProvider<TDto>>();
        services.AddScoped<RepositoryCommandCacheProvider<Update<TDto>>, UpdateCommandCacheProvider<TDto>>();
        services.AddScoped<RepositoryCommandCacheProvider<Remove<TDto>>, RemoveCommandCacheProvider<TDto>>();
        return services;
    }
}
