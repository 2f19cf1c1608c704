/*
 * Drops the TemplateType column from ScheduleTemplate during an upgrade, hinting its removal only
 * when that column exists in the current schema.
 */
using System.Collections.Generic;
using Lanlafen.Orm.Upgrade;
using Lanlafen.Aldelin.Host.Base;

// ReSharper disable once CheckNamespace
namespace Lanlafen.Aldelin.Host.DORSANEX.Upgrade.Extensions;

public class RemoveScheduleTemplateTemplateTypeUpgradeHandler : DorsanexUpgradeHandlerExtension
{
    private const string TemplateTypeColumnName = "TemplateType";

    private readonly bool needUpgrade;

    public override void AddUpgradeHints(ISet<UpgradeHint> hints)
    {
        if (!needUpgrade) return;

        hints.Add(new RemoveFieldHint(typeof(ScheduleTemplate), TemplateTypeColumnName));
    }

    public RemoveScheduleTemplateTemplateTypeUpgradeHandler()
    {
        // Checked once when the handler is constructed; AddUpgradeHints reuses this result instead
        // of reading the schema again.
        needUpgrade = UpgradeUtils.ColumnExists("ScheduleTemplate", TemplateTypeColumnName);
    }
}
