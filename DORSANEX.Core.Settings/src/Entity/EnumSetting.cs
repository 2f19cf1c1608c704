/*
 * Persists an enum-valued setting as three strings: the member text, the enum type's full name and
 * its assembly's simple name. The EnumValue property rebuilds the enum from these three strings.
 */
using System;
using System.Runtime.Serialization;
using Lanlafen.Orm;
using Lanlafen.Orm.Weaving;

namespace DORSANEX.Core.Settings.Entity;

[EntityType]
internal class EnumSetting:Setting
{
  [Field]
  internal string ValueString { get; private set; }

  [Field]
  internal string EnumTypeName { get; private set; }

  [Field]
  internal string AssemblyName { get; private set; }

  internal object EnumValue
  {
    // Fails with InvalidOperationException when the type built from the name and assembly cannot
    // be loaded.
    get => Enum.Parse(Type.GetType(EnumTypeName + "," + AssemblyName) ?? throw new InvalidOperationException(), ValueString);
    set
    {
      // A null value throws here, before any field is assigned.
      ValueString = value.ToString();
      var t = value.GetType();
      EnumTypeName = t.FullName;
      AssemblyName = t.Assembly.GetName().Name;
    }
  }

  internal EnumSetting(Guid sid):base(sid)
  {
    try
    {
      Initialize(typeof(EnumSetting));
    }
    catch (Exception ex)
    {
      InitializationError(typeof(EnumSetting), ex);
      throw;
    }
  }

  protected EnumSetting(SerializationInfo info, StreamingContext context) : base(info, context) { }

  protected EnumSetting(Lanlafen.Orm.Session session, EntityState state) : base(session, state) { }
}
