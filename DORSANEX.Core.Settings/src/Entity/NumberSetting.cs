/*
 * Holds a setting with a long value. Its constructor runs the Setting constructor first and then
 * calls Initialize for its own type. A failure is passed to InitializationError and then rethrown.
 * The protected constructors skip the Initialize step.
 */
using System;
using System.Runtime.Serialization;
using Lanlafen.Orm;
using Lanlafen.Orm.Weaving;

namespace DORSANEX.Core.Settings.Entity;

[EntityType]
internal class NumberSetting:Setting
{
  [Field]
  internal long NumberValue { get; set; }

  internal NumberSetting(Guid sid):base(sid)
  {
    try
    {
      Initialize(typeof(NumberSetting));
    }
    catch (Exception ex)
    {
      InitializationError(typeof(NumberSetting), ex);
      throw;
    }
  }

  protected NumberSetting(SerializationInfo info, StreamingContext context) : base(info, context) { }

  protected NumberSetting(Lanlafen.Orm.Session session, EntityState state) : base(session, state) { }
}
