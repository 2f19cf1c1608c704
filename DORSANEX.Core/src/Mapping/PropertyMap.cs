/*
 * Pairs a destination property with the expression that yields its value, as returned by
 * PropertiesMap.GetMappedProperties.
 */
using System.Linq.Expressions;
using System.Reflection;

namespace DORSANEX.Core.Mapping;

public sealed class PropertyMap
{
    public PropertyInfo Property { get; }
    public Expression Setter { get; }
    public PropertyMap(PropertyInfo property, Expression setter)
    {
        this.Property = property;
        this.Setter = setter;
    }
}
