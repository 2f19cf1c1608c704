/*
 * Builds all mapping delegates once, in the constructor, from two setup objects. The dto map
 * yields a member-initialising expression, `new TDto { ... }`, which is kept uncompiled for query
 * projection and also compiled for in-memory use. The same map also yields a block that assigns
 * the same properties into an existing dto. The entity map yields an action that copies dto values
 * onto an entity's properties and then runs the map's wide actions. The public Map methods only
 * invoke these cached delegates, so the expression building runs once per mapper instance.
 */
using DORSANEX.Core.Mapping.Cache;
using DORSANEX.Core.Mapping.Dto;
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace DORSANEX.Core.Mapping
{
    public class EntityMapper<TDto, TEntity> : IEntityMapper<TDto, TEntity>
    {
        private readonly Func<TEntity, TDto> mapToDto;
        private readonly Func<TEntity, TDto, TDto> mapDto;
        /// <summary>
        /// Kept as an expression tree rather than only as a delegate, because IQueryable.Select
        /// needs an expression that a query provider can translate.
        /// </summary>
        private readonly Expression<Func<TEntity, TDto>> mappingToDto;
        private readonly Action<TDto, TEntity> mapToEntity;

        [UsedImplicitly]
        public EntityMapper(IDtoMapSetup<TEntity, TDto> dtoMapSetup, IEntityMapSetup<TEntity, TDto> entityMapSetup,
            IServiceProvider serviceProvider)
        {
            // The same dto map feeds both dto builders, so creating a new dto and filling an
            // existing one assign exactly the same properties.
            var map = dtoMapSetup.GetMappingToDto();
            mappingToDto = BuildMapToDto(serviceProvider, map);
            mapToDto = mappingToDto.Compile();
            mapDto = BuildMapDto(serviceProvider, map).Compile();


            var entityMap = entityMapSetup.GetEntityPropertiesMapping();
            mapToEntity = BuildMapToEntityExpression(entityMap).Compile();
        }

        /// <summary>
        /// Each map entry pairs a dto property (Key) with a source builder (Value) that produces an
        /// expression over the entity parameter. Each pair becomes an assignment into the dto
        /// parameter.
        /// </summary>
        private Expression<Func<TEntity, TDto, TDto>> BuildMapDto(IServiceProvider serviceProvider,
            DtoPropertiesMap<TDto, TEntity> map)
        {
            var entityParameterExpression = Expression.Parameter(typeof(TEntity));
            var dtoParameterExpression = Expression.Parameter(typeof(TDto));

            var expressions = new List<Expression>();

            foreach (var propertyMap in map.Maps)
            {
                var mapExpression = propertyMap.Value.BuildExpression(serviceProvider, entityParameterExpression);
                var bindExpression = Expression.Assign(Expression.Property(dtoParameterExpression, propertyMap.Key),
                    mapExpression);
                expressions.Add(bindExpression);
            }

            // A block's value is its last expression. Appending the dto parameter makes the lambda
            // return the dto it was given, and it keeps the block non-empty when the map has no
            // entries.
            return Expression.Lambda<Func<TEntity, TDto, TDto>>(Expression.Block(expressions.Concat(
                    new Expression[] { dtoParameterExpression })),
                entityParameterExpression, dtoParameterExpression);
        }

        /// <summary>
        /// Expression.New(Type) uses the parameterless constructor of TDto. Together with
        /// MemberInit this gives the `new TDto { P = ... }` shape that the query projection in
        /// MapToDtoQuery relies on.
        /// </summary>
        private Expression<Func<TEntity, TDto>> BuildMapToDto(IServiceProvider serviceProvider,
            DtoPropertiesMap<TDto, TEntity> map)
        {
            var entityParameterExpression = Expression.Parameter(typeof(TEntity));
            var body = Expression.New(typeof(TDto));
            var bindExpressions = new List<MemberAssignment>();

            foreach (var propertyMap in map.Maps)
            {
                var dtoValue = propertyMap.Value.BuildExpression(serviceProvider, entityParameterExpression);
                var bindExpression = Expression.Bind(propertyMap.Key, dtoValue);
                bindExpressions.Add(bindExpression);
            }

            return Expression.Lambda<Func<TEntity, TDto>>(Expression.MemberInit(body, bindExpressions), entityParameterExpression);
        }

        /// <summary>
        /// The compiled action takes the dto first and the entity second. The entity is changed in
        /// place, and the same instance is returned.
        /// </summary>
        public virtual TEntity MapToEntity(TEntity currentEntity, TDto dto)
        {
            mapToEntity.Invoke(dto, currentEntity);
            return currentEntity;
        }

        public virtual IQueryable<TDto> MapToDtoQuery(IQueryable<TEntity> entitiesQuery)
        {
            return entitiesQuery.Select(mappingToDto);
        }

        public virtual TDto MapToDto(TEntity entity)
        {
            // A null entity yields default(TDto) without running the mapping. The overload that
            // takes an existing dto has no such check.
            if (entity == null)
            {
                return default;
            }

            return mapToDto(entity);
        }

        public virtual TDto MapToDto(TEntity entity, TDto existingDto)
        {
            // Fills existingDto through the compiled block and returns that same dto instance.
            return mapDto(entity, existingDto);
        }

        /// <summary>
        /// For each mapped property, the dto-side expression (propertyMap.Setter) is invoked on the
        /// dto and assigned to the entity property propertyMap.Property. After all of these, every
        /// wide action is invoked with the entity and the dto.
        /// </summary>
        private Expression<Action<TDto, TEntity>> BuildMapToEntityExpression(
            DORSANEX.Core.Mapping.PropertiesMap<TEntity, TDto> propertiesMap)
        {
            var dtoParameter = Expression.Parameter(typeof(TDto));
            var entityParameter = Expression.Parameter(typeof(TEntity));

            var expressions = new List<BinaryExpression>();

            // список значений, мапяемых на основании свойств
            var valueExpressions = new List<Expression>();

            // список вызовов методов с параметром dto
            var methodExpressions = new List<Expression>();

            foreach (var propertyMap in
                     propertiesMap.GetMappedProperties(dtoParameter))
            {

                // Despite the variable's name, this is the invocation of propertyMap.Setter on the
                // dto parameter, and it yields the value to store.
                var getter = Expression.Invoke(propertyMap.Setter, dtoParameter);

                var dest = Expression.Property(entityParameter, propertyMap.Property);

                expressions.Add(Expression.Assign(dest, getter));

                // The same invocation is also queued as a standalone statement. Those statements
                // come first in the block, so each Setter is evaluated once on its own, with the
                // result discarded, and again inside its assignment.
                valueExpressions.Add(getter);
            }

            // Wide actions receive both parameters and run after every property assignment, so
            // they see the entity already updated.
            var wideActions = propertiesMap.GetWideActions(entityParameter, dtoParameter);
            foreach (var wideAction in wideActions)
            {
                methodExpressions.Add(Expression.Invoke(wideAction, entityParameter, dtoParameter));
            }

            // Order in the block: standalone value statements, then assignments, then wide
            // actions. The trailing Expression.Empty() gives the block type void, which matches
            // Action<TDto, TEntity>.
            return Expression.Lambda<Action<TDto, TEntity>>(Expression.Block(
                    valueExpressions.Concat(expressions).Concat(methodExpressions)
                        .Concat(new Expression[] { Expression.Empty() })), dtoParameter,
                entityParameter);
        }
    }
}
