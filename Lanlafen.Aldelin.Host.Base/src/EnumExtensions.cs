/*
 * Builds SelectItem<long> entries from enum types or values for selection lists, and leaves out
 * any member marked with IgnoreSelectionAttribute. Each entry gets its Id from the numeric value,
 * its Enum from the member name, and its Name from GetName. GetName looks up display text through
 * ResourceManager, keyed by the enum type and the member name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Lanlafen.Aldelin.Host.Contracts;
using Lanlafen.Reflection;

namespace Lanlafen.Aldelin.Host.Base
{
  public static class EnumExtensions
  {
    public static T Parse<T>(string value)
      where T : struct
    {
      // Null or empty input gives default(T), the zero value, instead of an exception.
      if (string.IsNullOrEmpty(value))
        return default(T);
      return (T) Enum.Parse(typeof(T), value);
    }

    public static IEnumerable<T> GetAllItems<T>()
      where T : struct
    {
      foreach (var item in Enum.GetValues(typeof(T)))
      {
        // Finds the declared member by its value's name so its attributes can be read.
        if (typeof(T).GetMember(item.ToString())[0].GetCustomAttributes(typeof(IgnoreSelectionAttribute), false).Length==0)
          yield return (T)item;
      }
    }

    public static IEnumerable<SelectItem<long>> GetEnumSelectItems(Type enumType)
    {
      // A nullable enum such as Color? is unwrapped to Color before Enum.GetValues is called.
      var type = enumType.IsNullable() ? Nullable.GetUnderlyingType(enumType) : enumType;
      foreach (var item in Enum.GetValues(type))
      {
        if (type.GetMember(item.ToString())[0].GetCustomAttributes(typeof(IgnoreSelectionAttribute), false).Length==0)
          yield return new SelectItem<long>
          {
            Id = Convert.ToInt64(item),
            Name = GetName((Enum)item),
            Enum = item.ToString()
          };
      }
    }

    public static IEnumerable<SelectItem<long>> GetEnumSelectItems<T>()
      where T : struct
    {
      return GetEnumSelectItems(typeof(T));
    }

    public static IEnumerable<SelectItem<long>> GetEnumSelectItems<T>(this IEnumerable<T> items)
      where T : struct
    {
      // Lists only the given values, in their given order, and keeps duplicates.
      foreach (var item in items)
      {
        if (typeof(T).GetMember(item.ToString())[0].GetCustomAttributes(typeof(IgnoreSelectionAttribute), false).Length==0)
          yield return new SelectItem<long>
          {
            Id = Convert.ToInt64(item),
            Name = GetName(item),
            Enum = item.ToString()
          };
      }
    }

    public static SelectItem<long> GetEnumSelectItem<T>(this T item)
      where T : struct
    {
      return new SelectItem<long>
      {
        Id = Convert.ToInt64(item),
        Name = GetName(item),
        Enum = item.ToString()
      };
    }

    public static string GetName(this Enum item)
    {
      // The value is typed as the Enum base class, so the concrete enum type is taken at run time.
      return ResourceManager.GetString(item.GetType(), item.ToString());
    }

    public static string GetName<T>(this T item)
      where T : struct
    {
      return ResourceManager.GetString(typeof(T), item.ToString());
    }

    public static Type GetEnumType(string enumName)
    {
      // Returns the first enum in any loaded assembly whose simple name matches, ignoring the
      // namespace, or null if none matches.
      foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
      {
        foreach (var type in asm.GetTypes())
        {
          if (type.Name == enumName && type.IsEnum)
            return type;
        }
      }
      return null;
    }
  }
}
