/*
 * Holds a setting with a string value in StringValue. Construction runs the Setting constructor,
 * then Initialize for this type. A failure goes to InitializationError and is rethrown. The
 * protected constructors only forward serialization data or session state to the base.
 */
using System;
using System.Runtime.Serialization;
using Lanlafen.Orm;
using Lanlafen.Orm.Weaving;

namespace DORSANEX.Core.Settings.Entity;

[EntityType]
internal class StringSetting:Setting
{ 
  [Field]
  internal string StringValue { get; set; }
  
  internal StringSetting(Guid sid):base(sid)
  {
    try
    {
      Initialize(typeof(StringSetting));
    }
    catch (Exception ex)
    {
      InitializationError(typeof(StringSetting), ex);
      throw;
    }
  }
  
  protected StringSetting(SerializationInfo info, StreamingContext context) : base(info, context) { }

  protected StringSetting(Lanlafen.Orm.Session session, EntityState state) : base(session, state) { }

}
