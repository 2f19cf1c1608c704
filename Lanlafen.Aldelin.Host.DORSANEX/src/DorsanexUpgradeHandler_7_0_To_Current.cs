/*
 * Ties upgrades from version 7.0 to two extension handler types, exposed through overrides of the
 * base upgrade handler.
 */
using System;
using Lanlafen.Aldelin.Host.DORSANEX.Upgrade.Extensions;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class DorsanexUpgradeHandler_7_0_To_Current : DorsanexUpgradeHandler
{
    public override System.Version OldVersion => new System.Version(7, 0);
    /// <summary>
    /// Each read returns a fresh array.
    /// </summary>
    public override Type[] Extensions => new[] { typeof(IndicatorStorageUpgradeHandler), typeof(RemoveScheduleTemplateTemplateTypeUpgradeHandler) };
}
