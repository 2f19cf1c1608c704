/*
 * Resolves the event field name for a property: the Name from its EventFieldAttribute when one is
 * found, otherwise the property's own name.
 */
using System;
using System.Reflection;
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.Orm.Upgrade;
using Lanlafen.Reflection;

namespace DORSANEX.Adapter.Core.EventLogging;

internal static class AttributeHelper
{
    public static string GetEventFieldAttribute(PropertyInfo property)
    {
        // A null property and a property marked RecycledAttribute both get the same exception,
        // before any attribute lookup.
        if (property == null || property.GetCustomAttribute<RecycledAttribute>() != null)
        {
            throw new InvalidOperationException("Event name property not found or recycled");
        }
        var attribute = Lanlafen.Reflection.AttributeHelper.GetAttribute<EventFieldAttribute>(property);
        if (attribute == null)
        {
            return property.Name;
        }
        return attribute.Name;
    }
}
