/*
 * Read-only guard for entities. An entity implements ICanBeReadOnly to report IsReadOnly, and
 * CanBeReadOnlyManager throws when such an entity is changed in a guarded field or removed. The
 * guarded fields are built once from Domain.Current: every field of each concrete model type
 * implementing the interface, except fields whose property is marked with IgnoreReadOnlyAttribute.
 * While an IgnoreReadonlyScope is active, every check returns at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.Core;
using Lanlafen.Orm;
using Lanlafen.Orm.Model;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public interface ICanBeReadOnly
  {
    bool IsReadOnly { get; }
  }

  public static class CanBeReadOnlyManager
  {
    static volatile HashSet<FieldInfo> readOnlyFields = null;
    static object sync = new object();

    private static void BuildReadOnlyFields()
    {
      lock (sync)
      {
        // The null test inside the lock makes concurrent first callers build the set only once;
        // later calls reuse it.
        if (readOnlyFields == null)
        {
          var fields = Domain.Current.Model.Types.Where(t => !t.IsAbstract && !t.IsInterface)
            .Where(t => typeof(ICanBeReadOnly).IsAssignableFrom(t.UnderlyingType))
            .SelectMany(t => t.Fields);

          readOnlyFields = new HashSet<FieldInfo>(fields.Where(f => !FieldHasIgnoreReadOnlyAttribute(f)).ToArray());
        }
      }
    }

    public static void ValidateSetFieldValue(ICanBeReadOnly canBeReadOnly, FieldInfo field)
    {
      if (IgnoreReadonlyScope.IsIgnored)
        return;

      if(canBeReadOnly.IsReadOnly)
      {
        // The model scan runs only once some entity is actually read-only.
        BuildReadOnlyFields();
        if (readOnlyFields.Contains(field))
          throw new EntityIsInReadOnlyStateException(canBeReadOnly);
      }
    }

    public static void ValidateRemove(ICanBeReadOnly canBeReadOnly)
    {
      if (IgnoreReadonlyScope.IsIgnored)
        return;
      if (canBeReadOnly.IsReadOnly)
      {     
        // Entities implementing IHasSpecialRemovingException supply their own exception in place
        // of the default one.
        if(canBeReadOnly is IHasSpecialRemovingException excep)
          throw excep.GetRemovingException();
        throw new EntityIsInReadOnlyStateException(canBeReadOnly);
      }
    }

    private static bool FieldHasIgnoreReadOnlyAttribute(FieldInfo field)
    {
      // Climbs to the nearest ancestor field that has a real property; if none is found, the field
      // counts as not ignored.
      while (field.UnderlyingProperty == null)
        if (field.Parent != null)
          field = field.Parent;
        else
          return false;

      var attrs = field.UnderlyingProperty.GetCustomAttributes(typeof(IgnoreReadOnlyAttribute), true);
      return attrs != null && attrs.Length > 0;
    }
  }

  [AttributeUsage(System.AttributeTargets.Property)]
  public class IgnoreReadOnlyAttribute : Attribute
  {

  }

  public class IgnoreReadonlyScope : Scope<object>
  {
    /// <summary>
    /// True whenever any IgnoreReadonlyScope is current.
    /// </summary>
    public static bool IsIgnored => CurrentScope != null;

    public IgnoreReadonlyScope() : base(new object()) { }
  }
}
