using System;
using System.Linq;
using System.Reflection;
using Lanlafen.Orm.Upgrade;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Reflection;
using JetBrains.Annotations;

namespace Lanlafen.DORSANEX.EventManager
{
  public static class AttributeHelper
  {
    /// <summary>
    /// Возвращает название поля события.
    /// </summary>
    /// <param name="type">Тип события.</param>
    /// <param name="fieldName">Название поля события.</param>
    /// <returns>Название поля.</returns>
    [UsedImplicitly]
    public static string GetEventNameAttribute(Type type, string fieldName)
    {
      // SingleOrDefault gives null when no property has this name, and the overload below turns
      // that into InvalidOperationException. Several properties with the same name (for example
      // via new-hiding) throw here instead.
      return GetEventNameAttribute(
        type.GetProperties().SingleOrDefault(f => f.Name == fieldName));
    }

    /// <summary>
    /// Возвращает название поля события.
    /// </summary>
    /// <param name="property">Свойство события.</param>
    /// <returns>Название поля.</returns>
    public static string GetEventNameAttribute(System.Reflection.PropertyInfo property)
    {
      // A property marked Recycled is handled the same as a missing one.
      if (property == null || property.GetCustomAttribute<RecycledAttribute>() != null)
        throw new InvalidOperationException("Event name property not found or recycled");

      var field = property.GetAttribute<EventFieldAttribute>(AttributeSearchOptions.Default);
      // Without an EventField attribute, the CLR property name itself becomes the field name.
      return field == null ? property.Name : field.Name;
    }

    /// <summary>
    /// Возвращает название событыия.
    /// </summary>
    /// <param name="type">Тип события.</param>
    /// <returns>Название события.</returns>
    [UsedImplicitly]
    public static string GetEventNameAttribute(Type type)
    {
      // Without an EventName attribute, the CLR type name is used.
      var attribute = type.GetAttribute<EventNameAttribute>(AttributeSearchOptions.Default);
      return attribute == null ? type.Name : attribute.Name;
    }
  }
}
