/*
 * Upgrade handler for databases at version 6.8. Its Extensions property names the four extension
 * handler types that take part in this upgrade.
 */
using System;
using Lanlafen.Aldelin.Host.DORSANEX.Upgrade.Extensions;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class DorsanexUpgradeHandler_6_8_To_Current : DorsanexUpgradeHandler
  {
    public override System.Version OldVersion => new System.Version(6, 8);

    public override Type[] Extensions => new[]
    {
      typeof(DorsanexServerAsyncUpgradeHandler),
      typeof(ChangeDateTimeToDateTimeOffsetUpgradeHandler),
      typeof(LastEventTimestampDriverStateIdentifierUpgradeHandler),
      typeof(SignalTriggerEntityRemoveSeparateDowntimeReasonsUpgradeHandler)
    };
  }
}
