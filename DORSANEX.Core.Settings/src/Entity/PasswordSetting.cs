/*
 * Holds a setting whose value is the string field PasswordValue. The base Setting constructor runs
 * first, then Initialize for this type. A failure goes to InitializationError and is rethrown. The
 * protected constructors only forward their arguments to the base.
 */
using System;
using System.Runtime.Serialization;
using Lanlafen.Orm;
using Lanlafen.Orm.Weaving;

namespace DORSANEX.Core.Settings.Entity;

[EntityType]
internal class PasswordSetting:Setting
{
  [Field]
  internal string PasswordValue { get; set; }

  public PasswordSetting(Guid sid):base(sid)
  {
    try
    {
      Initialize(typeof(PasswordSetting));
    }
    catch (Exception ex)
    {
      InitializationError(typeof(PasswordSetting), ex);
      throw;
    }
  }

  protected PasswordSetting(SerializationInfo info, StreamingContext context) : base(info, context) { }

  protected PasswordSetting(Lanlafen.Orm.Session session, EntityState state) : base(session, state) { }
}
