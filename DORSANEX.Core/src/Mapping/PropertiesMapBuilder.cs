/*
 * Fluent builder that pairs destination properties with source-value lambdas and collects actions
 * over whole objects. Set checks that the selector names a property read straight off its own
 * parameter. SetWide accepts any action over a destination and a source. Build produces a
 * PropertiesMap holding its own copies of both collections.
 */
using System.Data;
using System.Linq.Expressions;
using System.Reflection;


namespace DORSANEX.Core.Mapping;

public sealed class PropertiesMapBuilder<TPropertiesDestination, TPropertiesSource>
{
    private readonly Dictionary<PropertyInfo, Expression> setters = new();
    private readonly List<Expression> wideActions = new();

    public PropertiesMapBuilder<TPropertiesDestination, TPropertiesSource> Set<TValue>(
        Expression<Func<TPropertiesDestination, TValue>> destinationPropertySelector,
        Expression<Func<TPropertiesSource, TValue>> propertyValueSetter)
    {
        // The three checks match those in DtoPropertyMap, but they throw
        // InvalidExpressionException. d => d.Total passes. A field fails the second check. d =>
        // d.Items.Count fails the third, because its member expression is d.Items, not d.
        if (destinationPropertySelector.Body is not MemberExpression me)
        {
            throw new InvalidExpressionException(
                $"Should be selected property from input parameter '{destinationPropertySelector.Parameters[0]}' of type '{typeof(TPropertiesDestination)}'. " +
                $"Invalid expression: {destinationPropertySelector}");
        }

        if (me.Member is not PropertyInfo destinationProperty)
        {
            throw new InvalidExpressionException(
                $"Should be selected property from input parameter '{destinationPropertySelector.Parameters[0]}' of type '{typeof(TPropertiesDestination)}'. " +
                $"Invalid expression: {me.Member}");
        }

        if (me.Expression != destinationPropertySelector.Parameters[0])
        {
            throw new InvalidExpressionException(
                $"Property should be selected from input parameter '{destinationPropertySelector.Parameters[0]}' of type '{typeof(TPropertiesDestination)}'. " +
                $"Invalid expression: {me.Expression}");
        }

        // The indexer overwrites, so setting the same destination twice keeps the last lambda and
        // raises no error.
        this.setters[destinationProperty] = propertyValueSetter;

        return this;
    }

    public PropertiesMapBuilder<TPropertiesDestination, TPropertiesSource> SetWide(
        Expression<Action<TPropertiesDestination, TPropertiesSource>> action)
    {
        // Actions are kept in the order they are added.
        this.wideActions.Add(action);
        return this;
    }

    /// <summary>
    /// Build can be called repeatedly, and each map gets its own copies of the collections as they
    /// are at that moment.
    /// </summary>
    public PropertiesMap<TPropertiesDestination, TPropertiesSource> Build()
    {
        return new PropertiesMap<TPropertiesDestination, TPropertiesSource>(this.setters, this.wideActions);
    }
}
