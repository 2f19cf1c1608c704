/*
 * Replaces the per-culture Name of control program parameter sets with a single Name while the
 * localization column is removed. OnPrepare captures the old schema. OnSchemaReady reads the
 * non-blank culture and name pairs per set id from the old table. OnUpgrade picks a name for every
 * set. Unlike the parameter handler, it keeps names unique across all sets, not per owner.
 */
using System.Collections.Generic;
using System.Linq;
using Lanlafen.Orm;
using Lanlafen.Orm.Upgrade;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Sql;
using Lanlafen.Sql.Model;
using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX.Upgrade.Extensions;

public class RemoveLocalizationFromControlProgramParametersSetNameFieldUpgradeHandler : DorsanexUpgradeHandlerExtension
{
    private readonly bool needUpgrade;
    /// <summary>
    /// Keyed by the localization row's Target.Id, which is the set id. Filled in OnSchemaReady and
    /// read in OnUpgrade.
    /// </summary>
    private readonly Dictionary<long, List<(string Culture, string Name)?>> namesById = [];
    private Schema oldSchema;

    public RemoveLocalizationFromControlProgramParametersSetNameFieldUpgradeHandler()
    {
        if (UpgradeUtils.ColumnExists("ControlProgramParametersSetLocalization", "Name"))
        {
            needUpgrade = true;
        }
    }

    public override void AddUpgradeHints(ISet<UpgradeHint> hints)
    {
        base.AddUpgradeHints(hints);
        if (!needUpgrade)
        {
            return;
        }

        hints.Add(new RemoveFieldHint(typeof(ControlProgramParametersSetLocalization), "Name"));
    }

    public override void OnPrepare()
    {
        base.OnPrepare();
        if (!needUpgrade)
        {
            return;
        }

        var driver = UpgradeUtils.GetDriver();
        using (var connection = driver.CreateConnection())
        {
            connection.Open();
            oldSchema = driver.ExtractDefaultSchema(connection);
        }
    }

    public override void OnSchemaReady(UpgradeContext upgradeContext)
    {
        base.OnSchemaReady(upgradeContext);
        // Without a captured old schema, or at the Final stage, nothing is read and OnUpgrade
        // falls back to generated names.
        if (!needUpgrade || upgradeContext.Stage == UpgradeStage.Final || oldSchema == null)
        {
            return;
        }

        var session = Session.Current;
        var directly = session.Services.Get<Lanlafen.Orm.Services.DirectSqlAccessor>();
        var qb = session.Services.Get<Lanlafen.Orm.Services.QueryBuilder>();

        using (var cmd = directly.CreateCommand())
        {
            cmd.CommandText = UpgradeUtils.BuildSelectCommand(
                oldSchema, qb, "ControlProgramParametersSetLocalization", "Target.Id", "CultureName", "Name");
            using (var reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    long id = reader.GetInt64(0);
                    string culture = reader.GetFieldValueOrDefault<string>(1);
                    string name = reader.GetFieldValueOrDefault<string>(2);
                    // A row missing either culture or name cannot supply a name and is dropped.
                    if (string.IsNullOrWhiteSpace(culture) || string.IsNullOrWhiteSpace(name))
                    {
                        continue;
                    }

                    if (!namesById.TryGetValue(id, out var list))
                    {
                        list = [];
                        namesById.Add(id, list);
                    }

                    list.Add((culture, name));
                }
            }
        }
    }

    public override void OnUpgrade(HostUpgradeContext upgradeContext)
    {
        base.OnUpgrade(upgradeContext);
        if (!needUpgrade)
        {
            return;
        }

        // Used to prefer the translation in the host's current culture.
        string preferredCulture = LocalizationManager.CurrentCulture.Name;
        var programsSets = Query<ControlProgramParametersSet>.All.ToArray();
        var usedNames = new HashSet<string>();
        foreach (var programSet in programsSets)
        {
            // The preferred-culture entry wins, then the first entry read, then null. For example,
            // with only (en, "Base") and culture de, the result is "Base".
            string name = namesById.TryGetValue(programSet.Id, out var list)
                            ? (list.FirstOrDefault(item => item?.Culture == preferredCulture)
                                  ?? list.FirstOrDefault())?.Name
                            : null;
            // A set with no stored name, such as Id 7, becomes "CPPS#7".
            name ??= $"CPPS#{programSet.Id}";
            // The check spans all sets, so two sets named "Base" collide even if they belong to
            // different parents. The second, say Id 9, becomes "Base #9".
            if (!usedNames.Add(name))
            {
                name = $"{name} #{programSet.Id}";
            }

            programSet.Name = name;
        }
    }
}
