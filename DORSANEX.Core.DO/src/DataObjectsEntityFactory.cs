/*
 * Turns a DTO into a new ORM entity through a delegate compiled once per factory instance from an
 * expression tree. The constructor asks the map setup for the property map, and BuildExpression
 * assembles a lambda that takes a Session and a DTO. Build invokes the compiled lambda with the
 * current session from the database context. The generated code first evaluates every mapped value
 * from the DTO, then calls the entity's Session constructor with those values bound as an object
 * initializer, and finally runs the map's wide actions on the finished entity.
 */
using System.Linq.Expressions;
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Mapping;
using Lanlafen.Orm;

namespace DORSANEX.Core.DO;

/// <inheritdoc />
public sealed class DataObjectsEntityFactory<TEntity, TDto> : IDataObjectsEntityFactory<TEntity, TDto>
{
    /// <summary>
    /// Compiled once in the constructor; each Build call reuses it rather than rebuilding the
    /// expression tree.
    /// </summary>
    private readonly Func<Session, TDto, TEntity> build;
    private readonly IDatabaseContext dbContext;

    /// <summary>
    /// Initializes a new instance of the <see cref="DataObjectsEntityFactory{TEntity, TDto}"/> class.
    /// </summary>
    /// <param name="entityMapSetup"> <inheritdoc cref="IEntityMapSetup{TEntity,TDto}"/> </param>
    /// <param name="dbContext"> <inheritdoc cref="IDatabaseContext"/> </param>
    public DataObjectsEntityFactory(IEntityMapSetup<TEntity, TDto> entityMapSetup, IDatabaseContext dbContext)
    {
        // Compilation happens here, so a missing Session constructor surfaces as an exception when
        // the factory is created, not on the first Build.
        this.build = this.BuildExpression(entityMapSetup.GetEntityPropertiesMapping()).Compile();
        this.dbContext = dbContext;
    }


    /// <inheritdoc />
    public TEntity Build(TDto dto)
    {
        // The session is read from the context on each call, so the entity is created in whatever
        // session the context holds at that moment.
        return this.build(this.dbContext.Session, dto);
    }

    private Expression<Func<Session, TDto, TEntity>> BuildExpression(PropertiesMap<TEntity, TDto> propertiesMap)
    {
        var dtoParameterExpression = Expression.Parameter(typeof(TDto));
        var sessionParameterExpression = Expression.Parameter(typeof(Session));

        // A non-public instance constructor taking exactly one Session is preferred; the public
        // one is tried only when none is found. This lookup runs before the abstract check, so an
        // abstract type without such a constructor also fails here.
        var constructor = typeof(TEntity).GetConstructor(
                                 System.Reflection.BindingFlags.NonPublic
                                 | System.Reflection.BindingFlags.Instance,
                                 null,
                                 new[] { typeof(Session) },
                                 null)
                          // fallback to public constructor
                          ?? typeof(TEntity).GetConstructor(new[] { typeof(Session) });

        if (constructor == null)
        {
            throw new InvalidOperationException(
                $"Entity type '{typeof(TEntity).Name}' has no constructor with Lanlafen.Orm.Session parameter.");
        }

        var resultLabelTarget = Expression.Label(typeof(TEntity));

        // This is the target that Return jumps to; its default value only gives the block's end a
        // TEntity type.
        var resultLabel = Expression.Label(resultLabelTarget, Expression.Default(typeof(TEntity)));

        // For an abstract type, the factory is still created, but the returned lambda throws on
        // every call.
        if (typeof(TEntity).IsAbstract)
        {
            var exception = new InvalidOperationException("Cant instatiate abstract type");
            
            var returnNull = Expression.Return(resultLabelTarget, Expression.Default(typeof(TEntity)), typeof(TEntity));
            
            var throwException = Expression.Throw(Expression.Constant(exception));
            
            return Expression.Lambda<Func<Session, TDto, TEntity>>(
                Expression.Block(typeof(TEntity), 
                    throwException,
                    returnNull, resultLabel),
                sessionParameterExpression,
                dtoParameterExpression);
        }

        var newExpression = Expression.New(constructor, sessionParameterExpression);

        var bindings = new List<MemberBinding>();
        var propAssignings = new List<Expression>();
        var actions = new List<Expression>();
        var parameters = new List<ParameterExpression>();

        // Each mapped value is computed into its own local first, so all DTO reads finish before
        // the entity constructor runs.
        foreach (var property in propertiesMap.GetMappedProperties(dtoParameterExpression))
        {
            var entityPropertyVariable = Expression.Variable(property.Property.PropertyType);
            parameters.Add(entityPropertyVariable);

            var setEntityPropertyVariable = Expression.Assign(
                entityPropertyVariable,
                Expression.Invoke(property.Setter, dtoParameterExpression));

            propAssignings.Add(setEntityPropertyVariable);

            bindings.Add(
                Expression.Bind(
                    // ReSharper disable once PossibleInvalidOperationException
                    member: property.Property,
                    expression: entityPropertyVariable));
        }

        var memberInitExpression =
            Expression.MemberInit(newExpression, bindings: bindings);

        var entityResultVariable = Expression.Variable(typeof(TEntity), "ee");

        var assignEntityResult = Expression.Assign(entityResultVariable, memberInitExpression);

        // Wide actions run after all bindings, in the order the map returns them, and receive the
        // populated entity and the DTO.
        foreach (var action in propertiesMap.GetWideActions(null, dtoParameterExpression))
        {
            var invocationExpression = Expression.Invoke(action, entityResultVariable, dtoParameterExpression);
            actions.Add(invocationExpression);
        }

        // The entity local is added after the property locals so the block declares all of them
        // together.
        parameters.Add(entityResultVariable);

        var returnExpression = Expression.Return(resultLabelTarget, entityResultVariable, typeof(TEntity));

        return Expression.Lambda<Func<Session, TDto, TEntity>>(
            Expression.Block(typeof(TEntity), parameters, propAssignings
                .Concat(new[] { assignEntityResult })
                .Concat(actions)
                .Concat(new[] { returnExpression })
                .Concat(new[] { resultLabel })),
            sessionParameterExpression,
            dtoParameterExpression);
    }
}
