using System.Reflection;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Which fields of an event log the binding form offers.
/// </summary>
public static class PropertyInfoExtension
{
    /// <summary>
    /// A field holding a plain value (number, text, date, identifier, enum) can be bound; a
    /// reference to another entity or a set of them cannot.
    /// </summary>
    public static bool IsAllowed(this PropertyInfo property)
    {
        var type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
        return type.IsValueType || type == typeof(string);
    }
}
