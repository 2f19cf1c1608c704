/*
 * Registers in a dependency-injection container what an entity type with extra fields needs: a
 * grid repository, a view mapper and an input factory. The combined method chains the three
 * registrations on the same collection, and each step returns that collection so further calls can
 * follow.
 */
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Repository;
using Microsoft.Extensions.DependencyInjection;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    internal static class InitializationRepositoryHelper
    {
        public static IServiceCollection AddEntityWithExtraFields<TEntity, TViewDto, TInputDto, TInputFactory, TViewMapper>(this IServiceCollection services)
            where TEntity : Entity, IIdContainer
            where TViewDto : IIdContainer, IExtraFieldsModel
            where TInputDto : IIdContainer
            where TInputFactory : class, IEntityFactory<TEntity, TInputDto>
            where TViewMapper : class, IMapperBase<TEntity, TViewDto>
        {
            return services.AddEntityWithExtraFieldsRepository<TEntity, TViewDto, TInputDto>()
                .AddEntityMapper<TViewMapper, TEntity, TViewDto>().AddEntityFactory<TInputFactory, TEntity, TInputDto>();
        }

        public static IServiceCollection AddEntityWithExtraFieldsRepository<TEntity, TViewDto, TInputDto>(this IServiceCollection services)
            where TEntity : Entity, IIdContainer
            where TViewDto : IIdContainer, IExtraFieldsModel
            where TInputDto : IIdContainer
        {
            // Scoped lifetime gives one repository per DI scope; registering another
            // implementation for the same view/input pair adds a second descriptor, and the last
            // one wins on single resolution.
            return services.AddScoped<IGridDtoRepository<TViewDto, TInputDto>, GridDtoWithExtraFieldsRepository<TEntity, TViewDto, TInputDto>>();
        }

    }
}
