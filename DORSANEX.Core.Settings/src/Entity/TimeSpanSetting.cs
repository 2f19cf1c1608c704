/*
 * Holds a setting with a TimeSpan value. Construction runs the Setting constructor first, then
 * Initialize for this type. A failure goes to InitializationError and is rethrown. The protected
 * constructors forward their arguments to the base unchanged.
 */
using System;
using System.Runtime.Serialization;
using Lanlafen.Orm;
using Lanlafen.Orm.Weaving;

namespace DORSANEX.Core.Settings.Entity;

[EntityType]
internal class TimeSpanSetting:Setting
{
  [Field]
  internal TimeSpan TimeSpanValue { get; set; }

  public TimeSpanSetting(Guid sid):base(sid)
  {
    try
    {
      Initialize(typeof(TimeSpanSetting));
    }
    catch (Exception ex)
    {
      InitializationError(typeof(TimeSpanSetting), ex);
      throw;
    }
  }

  protected TimeSpanSetting(SerializationInfo info, StreamingContext context) : base(info, context) { }

  protected TimeSpanSetting(Lanlafen.Orm.Session session, EntityState state) : base(session, state) { }
}
