/*
 * Declares the upgrade step from version 6.9 by returning that version and listing four extension
 * handler types that take part in this step.
 */
using System;
using Lanlafen.Aldelin.Host.DORSANEX.Upgrade.Extensions;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class DorsanexUpgradeHandler_6_9_To_Current :DorsanexUpgradeHandler
  {
    public override System.Version OldVersion => new System.Version(6, 9);
    /// <summary>
    /// Each read of this property builds a new array holding the same four types.
    /// </summary>
    public override Type[] Extensions => new[] {
      typeof(LastEventTimestampDriverStateIdentifierUpgradeHandler),
      typeof(SignalTriggerEntityRemoveSeparateDowntimeReasonsUpgradeHandler),
      typeof(TechnologyComponentUpgradeHandler),
      typeof(StructureSelectorTemplateRemoveStorageZonesUpgradeHandler),
    };
  }
}
