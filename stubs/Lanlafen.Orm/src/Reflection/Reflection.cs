// Stands in for Lanlafen.Reflection: the type and attribute helpers the callers use.
using System;
using System.Linq;
using System.Reflection;

namespace Lanlafen.Reflection
{
  public enum AttributeSearchOptions
  {
    Default = 0,
    InheritFromBase = 1,
  }

  public static class AttributeHelper
  {
    /// <summary>The member's single attribute of type T (inherited ones included), or null.</summary>
    public static T GetAttribute<T>(this MemberInfo member, AttributeSearchOptions options = AttributeSearchOptions.Default) where T : Attribute
      => member.GetCustomAttributes(typeof(T), true).OfType<T>().FirstOrDefault();
  }

  public static class TypeHelper
  {
    /// <summary>The type's name without namespace, generic arguments written in angle brackets.</summary>
    public static string GetShortName(this Type type)
    {
      if (!type.IsGenericType)
        return type.Name;
      var name = type.Name;
      var tick = name.IndexOf('`');
      if (tick >= 0)
        name = name.Substring(0, tick);
      return name + "<" + string.Join(",", type.GetGenericArguments().Select(GetShortName)) + ">";
    }

    public static bool IsNullable(this Type type) => Nullable.GetUnderlyingType(type) != null;

    /// <summary>The closed form of the generic class definition among the type and its bases, or null.</summary>
    public static Type GetGenericType(this Type type, Type genericDefinition)
    {
      for (var t = type; t != null; t = t.BaseType)
        if (t.IsGenericType && t.GetGenericTypeDefinition() == genericDefinition)
          return t;
      return null;
    }

    public static bool IsOfGenericType(this Type type, Type genericDefinition) => GetGenericType(type, genericDefinition) != null;

    public static bool IsOfGenericInterface(this Type type, Type genericInterfaceDefinition)
      => type.GetInterfaces().Any(i => i.IsGenericType && i.GetGenericTypeDefinition() == genericInterfaceDefinition);
  }
}
