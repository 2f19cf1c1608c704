/*
 * Applies when the stored version matches 7.1 and the new version matches the assembly version,
 * then runs three listed extension handlers in order after its own hooks.
 */
using System;
using Lanlafen.Orm;
using Lanlafen.Orm.Upgrade;
using Microsoft.Extensions.DependencyInjection;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Orm.Providers;
using Microsoft.Extensions.Logging;
using Lanlafen.Aldelin.Host.DORSANEX.Upgrade.Extensions;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class DorsanexUpgradeHandler_7_1_To_Current : DorsanexUpgradeHandler
  {
    public override System.Version OldVersion => new System.Version(7, 1);

    public override Type[] Extensions => new[] { 
      typeof(UniqueWorkCenterNameUpgradeHandler),
      typeof(RenameMasterToForemanUpgradeHandler),
      typeof(RemoveServerChannelTypeUpgradeHandler),
    };
  }
}
