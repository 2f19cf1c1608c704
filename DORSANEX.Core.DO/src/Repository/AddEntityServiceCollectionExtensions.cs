using Lanlafen.Orm;

namespace DORSANEX.Core.DO.Repository;

using DORSANEX.Core.Repository;
using Microsoft.Extensions.DependencyInjection;

/// <summary>
/// The extensions for IServiceCollection with adding dorsanex entity elements.
/// </summary>
public static class AddEntityServiceCollectionExtensions
{
    /// <summary>
    /// Add mapper to IServiceCollection.
    /// </summary>
    /// <typeparam name="TMapper"> Mapper type. </typeparam>
    /// <typeparam name="TEntityFrom"> Database entity type. </typeparam>
    /// <typeparam name="TDtoTo"> Dto type. </typeparam>
    /// <param name="services"> <inheritdoc cref="IServiceCollection"/> </param>
    /// <returns> <inheritdoc cref="IServiceCollection"/> </returns>
    public static IServiceCollection AddEntityMapper<TMapper, TEntityFrom, TDtoTo>(
        this IServiceCollection services)
        where TMapper : class, IMapperBase<TEntityFrom, TDtoTo>
        where TEntityFrom : Entity
    {
        // The interface resolves the concrete registration, so both names share one instance per
        // scope.
        return services.AddScoped<TMapper>()
           .AddScoped<IMapperBase<TEntityFrom, TDtoTo>>(x => x.GetRequiredService<TMapper>());
    }

    /// <summary>
    /// Add entity factory to IServiceCollection.
    /// </summary>
    /// <typeparam name="TFactory"> Factory type. </typeparam>
    /// <typeparam name="TEntity"> Database entity type. </typeparam>
    /// <typeparam name="TDto"> Dto type. </typeparam>
    /// <param name="services"> <inheritdoc cref="IServiceCollection"/> </param>
    /// <returns> <inheritdoc cref="IServiceCollection" /> </returns>
    public static IServiceCollection AddEntityFactory<TFactory, TEntity, TDto>(
        this IServiceCollection services)
        where TFactory : class, IEntityFactory<TEntity, TDto>
        where TEntity : Entity, Contracts.IIdContainer
        where TDto : Contracts.IIdContainer
    {
        // Factory is forwarded the same way, so injecting TFactory or IEntityFactory yields the
        // same scoped object.
        return services.AddScoped<TFactory>()
           .AddScoped<IEntityFactory<TEntity, TDto>>(x =>
                x.GetRequiredService<TFactory>());
    }

    /// <summary>
    /// Add basic entity CRUD to IServiceCollection.
    /// </summary>
    /// <typeparam name="TEntity"> Database entity type. </typeparam>
    /// <typeparam name="TViewDto"> Outgoing Dto type. </typeparam>
    /// <typeparam name="TInputDto"> Incoming Dto type. </typeparam>
    /// <typeparam name="TFactory"> Factory type. </typeparam>
    /// <typeparam name="TMapper"> Mapper type. </typeparam>
    /// <param name="services"> <inheritdoc cref="IServiceCollection"/> </param>
    /// <returns> <inheritdoc cref="IServiceCollection"/> </returns>
    public static IServiceCollection AddEntity<TEntity, TViewDto, TInputDto, TFactory, TMapper>(
        this IServiceCollection services)
        where TEntity : Entity, Contracts.IIdContainer
        where TViewDto : Contracts.IIdContainer
        where TInputDto : Contracts.IIdContainer
        where TFactory : class, IEntityFactory<TEntity, TInputDto>
        where TMapper : class, IMapperBase<TEntity, TViewDto>
    {
        // One scoped RepositoryBase backs all three repository interfaces, so state held by it is
        // shared across them within a scope.
        return services
           .AddEntityMapper<TMapper, TEntity, TViewDto>()
           .AddEntityFactory<TFactory, TEntity, TInputDto>()
           .AddScoped<IRepositoryExceptionBuilder, CoreRepositoryExceptionBuilder>()
           .AddScoped<RepositoryBase<TEntity, TViewDto, TInputDto>>()
           .AddScoped<IRepositoryBase<TViewDto, TInputDto>>(s => s.GetRequiredService
                <RepositoryBase<TEntity, TViewDto, TInputDto>>())
           .AddScoped<IReadRepository<TViewDto>>(s => s.GetRequiredService
                <RepositoryBase<TEntity, TViewDto, TInputDto>>())
           .AddScoped<IEditRepository<TInputDto, TViewDto>>(s => s.GetRequiredService
                <RepositoryBase<TEntity, TViewDto, TInputDto>>());
    }

    /// <summary>
    /// Add readonly entity with mapper to IServiceCollection.
    /// </summary>
    /// <typeparam name="TEntity"> Database entity type. </typeparam>
    /// <typeparam name="TViewDto"> Outgoing Dto type. </typeparam>
    /// <typeparam name="TViewMapper"> Mapper type. </typeparam>
    /// <param name="services"> <inheritdoc cref="IServiceCollection"/> </param>
    /// <returns> <inheritdoc cref="IServiceCollection"/> </returns>
    public static IServiceCollection AddReadEntity<TEntity, TViewDto, TViewMapper>(
        this IServiceCollection services)
        where TEntity : Entity, Contracts.IIdContainer
        where TViewDto : Contracts.IIdContainer
        where TViewMapper : class, IMapperBase<TEntity, TViewDto>
    {
        // Read-only registration: no factory and no edit interface, so IEditRepository is not
        // available for TViewDto from this call.
        return services
           .AddEntityMapper<TViewMapper, TEntity, TViewDto>()
           .AddScoped<ReadRepository<TEntity, TViewDto>>()
           .AddScoped<IReadRepository<TViewDto>>(s => s.GetRequiredService
                <ReadRepository<TEntity, TViewDto>>())
           .AddScoped<IReadOnlyGridRepository<TViewDto>, ReadOnlyGridRepository<TEntity, TViewDto>>();
    }

    /// <summary>
    /// Add entity with grid support to IServiceCollection.
    /// </summary>
    /// <typeparam name="TEntity"> Database entity type. </typeparam>
    /// <typeparam name="TViewDto"> Outgoing Dto type. </typeparam>
    /// <typeparam name="TInputDto"> Incoming Dto type. </typeparam>
    /// <typeparam name="TInputFactory"> Factory type. </typeparam>
    /// <typeparam name="TViewMapper"> Mapper type. </typeparam>
    /// <param name="services"> <inheritdoc cref="IServiceCollection"/> </param>
    /// <returns> <inheritdoc cref="IServiceCollection"/> </returns>
    public static IServiceCollection AddEntityWithGrid<TEntity, TViewDto, TInputDto, TInputFactory, TViewMapper>(
        this IServiceCollection services)
        where TEntity : Entity, Contracts.IIdContainer
        where TViewDto : Contracts.IIdContainer
        where TInputDto : Contracts.IIdContainer
        where TInputFactory : class, IEntityFactory<TEntity, TInputDto>
        where TViewMapper : class, IMapperBase<TEntity, TViewDto>
    {
        // The grid repository replaces RepositoryBase and backs four interfaces through one scoped
        // instance.
        return services
           .AddEntityMapper<TViewMapper, TEntity, TViewDto>()
           .AddEntityFactory<TInputFactory, TEntity, TInputDto>()
           .AddScoped<IRepositoryExceptionBuilder, CoreRepositoryExceptionBuilder>()
           .AddScoped<GridDtoRepository<TEntity, TViewDto, TInputDto>>()
           .AddScoped<IRepositoryBase<TViewDto, TInputDto>>(s => s.GetRequiredService
                <GridDtoRepository<TEntity, TViewDto, TInputDto>>())
           .AddScoped<IGridDtoRepository<TViewDto, TInputDto>>(s => s.GetRequiredService
                <GridDtoRepository<TEntity, TViewDto, TInputDto>>())
           .AddScoped<IEditRepository<TInputDto, TViewDto>>(s => s.GetRequiredService
                <GridDtoRepository<TEntity, TViewDto, TInputDto>>())
           .AddScoped<IReadRepository<TViewDto>>(s => s.GetRequiredService
                <GridDtoRepository<TEntity, TViewDto, TInputDto>>());
    }
}
