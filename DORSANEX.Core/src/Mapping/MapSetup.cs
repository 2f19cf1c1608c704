/*
 * Base class for a mapping configuration. Subclasses supply both the entity-side and dto-side
 * property maps. From the dto map it derives cache selectors, one for each entry whose source
 * property type implements IIdContainer. Each selector reads the Id of the dto's target property
 * and tests whether that property is null. The selector array is built on first request and then
 * reused.
 */
using DORSANEX.Core.Contracts;
using DORSANEX.Core.Mapping.Cache;
using DORSANEX.Core.Mapping.Dto;
using JetBrains.Annotations;
using System.Linq.Expressions;
using System.Reflection;

namespace DORSANEX.Core.Mapping
{
    public abstract class MapSetup<TEntity, TDto> : IDtoMapSetup<TEntity, TDto>, DORSANEX.Core.Mapping.IEntityMapSetup<TEntity, TDto>, DORSANEX.Core.Mapping.Cache.IDtoCacheSetup<TDto>
    {
        [UsedImplicitly]
        public abstract PropertiesMap<TEntity, TDto> GetEntityPropertiesMapping();

        [UsedImplicitly]
        public abstract DORSANEX.Core.Mapping.Dto.DtoPropertiesMap<TDto, TEntity> GetMappingToDto();

        protected PropertiesMapBuilder<TEntity, TDto> PropertiesMapBuilder()
        {
            return new PropertiesMapBuilder<TEntity, TDto>();
        }

        /// <summary>
        /// This field is static in a generic class, so there is one array per TEntity/TDto pair. It
        /// is shared by every instance and every subclass with those type arguments, and whichever
        /// instance calls GetCacheSelectors first fills it.
        /// </summary>
        private static CacheSelector<TDto>[] cacheSelectors;

        public CacheSelector<TDto>[] GetCacheSelectors()
        {
            if (cacheSelectors is null)
            {
                // Only entries whose entity-side property type implements IIdContainer produce a
                // selector.
                cacheSelectors = GetMappingToDto().Maps.Where(x => typeof(IIdContainer).IsAssignableFrom(x.Value.SourceProperty.PropertyType)).Select(x => BuildCacheSelector(x.Value)).ToArray();
            }

            return cacheSelectors;
        }

        /// <summary>
        /// For a dto property Owner, this produces dto =&gt; dto.Owner.Id and dto =&gt; dto.Owner
        /// == null. The Id property is looked up on the target property's type and must be readable
        /// as long for the Func&lt;TDto, long&gt; lambda.
        /// </summary>
        private CacheSelector<TDto> BuildCacheSelector(IDtoPropertyMap<TDto, TEntity> map)
        {
            var parameter = Expression.Parameter(typeof(TDto));
            var memberExpression = Expression.Property(parameter, map.TargetProperty);
            var idExpression =
                Expression.Lambda<Func<TDto, long>>(
                    Expression.Property(memberExpression,
                        map.TargetProperty.PropertyType.GetProperty(nameof(IIdContainer.Id))),
                    parameter);


            // The flag is true exactly when the dto's target property is null.
            var isUpdateExpression = Expression.Lambda<Func<TDto, bool>>(
                Expression.Equal(memberExpression, Expression.Constant(null)), parameter);
            return new CacheSelector<TDto>(map.SourceProperty.PropertyType, idExpression.Compile(),
                isUpdateExpression.Compile());
        }
    }
}
