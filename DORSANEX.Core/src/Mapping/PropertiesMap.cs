/*
 * Holds copies of the setter expressions and whole-object action expressions collected by
 * PropertiesMapBuilder. GetMappedProperties passes each setter through an
 * ExpressionParameterReplacer built from the given DTO parameter and pairs it with its destination
 * property. GetWideActions returns the stored actions.
 */
using System.Linq.Expressions;
using System.Reflection;

namespace DORSANEX.Core.Mapping;

public sealed class PropertiesMap<TPropertiesDestination, TPropertiesSource>
{
    private readonly Dictionary<PropertyInfo, Expression> setters;
    private readonly List<Expression> wideActions;

    public PropertiesMap(
        Dictionary<PropertyInfo, Expression> setters,
        List<Expression> wideActions)
    {
        // Copying keeps later Set or SetWide calls on the builder from changing an already built
        // map.
        this.setters = setters.Select(x => x).ToDictionary(x => x.Key, x => x.Value);
        this.wideActions = wideActions.Select(x => x).ToList();
    }

    public IEnumerable<PropertyMap> GetMappedProperties(ParameterExpression dtoParameter)
    {
        var replacer = new ExpressionParameterReplacer(dtoParameter);
        // Select is lazy, so the replacer visits the setters again each time the result is
        // enumerated.
        return this.setters.Select(x => new PropertyMap(x.Key, replacer.Visit(x.Value))!);
    }

    public IEnumerable<Expression> GetWideActions(
        ParameterExpression entityParameter,
        ParameterExpression dtoParameter)
        => this.wideActions;
}
