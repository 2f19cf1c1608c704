/*
 * Abstract root of all setting entities, keyed by a long Id and indexed by the non-nullable SID.
 * The constructor assigns SID before calling Initialize. Each subclass constructor runs after this
 * one, so SID is already set when the subclass calls its own Initialize.
 */
using System;
using System.Runtime.Serialization;
using Lanlafen.Orm;
using Lanlafen.Orm.Model;
using Lanlafen.Orm.Weaving;

namespace DORSANEX.Core.Settings.Entity;

[HierarchyRoot(InheritanceSchema.SingleTable)]
[Index("SID")]
[EntityType]
internal abstract class Setting:Lanlafen.Orm.Entity
{
  [Key]
  [Field]
  internal long Id { get; set; }

  [Field(Nullable = false)]
  internal Guid SID { get; set; }

  internal Setting(Guid sid)
  {
    try
    {
      SID = sid;
      Initialize(typeof(Setting));
    }
    catch (Exception ex)
    {
      InitializationError(typeof(Setting), ex);
      throw;
    }
  }

  protected Setting(SerializationInfo info, StreamingContext context) : base(info, context) { }

  protected Setting(Lanlafen.Orm.Session session, EntityState state) : base(session, state) { }
}
