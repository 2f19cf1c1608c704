/*
 * Declares the upgrade handler for databases at version 6.7, which runs
 * DowntimeReasonAddEquipmentUpgradeHandler and RemoveCycleAnalyzeReferenceBookUpgradeHandler as
 * its extensions.
 */
using System;
using DORSANEX.Core;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Base.Attributes;
using Lanlafen.Aldelin.Host.DORSANEX.Upgrade.Extensions;
using Lanlafen.Aldelin.Host.DORSANEX.Upgrade;


namespace Lanlafen.Aldelin.Host.DORSANEX;

public class DorsanexUpgradeHandler_6_7_To_Current : DorsanexUpgradeHandler
{
  public override System.Version OldVersion { get; } = new(6, 7);

  public override Type[] Extensions { get; } = [typeof(DowntimeReasonAddEquipmentUpgradeHandler), typeof(RemoveCycleAnalyzeReferenceBookUpgradeHandler)];
}
