/*
 * Stored boolean setting: the Field-marked BooleanValue holds the flag, and the constructor passes
 * the SID to the base entity.
 */
using System;
using System.Formats.Asn1;
using Lanlafen.Orm;
using Lanlafen.Orm.Model;
using Lanlafen.Orm.Reprocessing;
using Lanlafen.Orm.Weaving;

namespace DORSANEX.Core.Settings.Entity
{
  internal class BooleanSetting : Setting
  {
    [Field]
    internal bool BooleanValue { get; set; }
    internal BooleanSetting(Guid sid) : base(sid){}
  }
}
