/*
 * Replaces the per-culture Name of control program parameters with a single Name while the
 * localization column is removed. If the column exists, OnPrepare captures the old schema.
 * OnSchemaReady reads every non-blank culture and name pair, grouped by parameter id. OnUpgrade
 * then picks one name per parameter and keeps it unique within its owner. Parameters with no
 * usable old name get a generated one.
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

public class RemoveLocalizationFromControlProgramParameterNameFieldUpgradeHandler : DorsanexUpgradeHandlerExtension
{
    private readonly bool needUpgrade;
    /// <summary>
    /// The key is the localization row's Target.Id, which is the parameter id. Tuples are nullable
    /// so that FirstOrDefault returns null when nothing matches.
    /// </summary>
    private readonly Dictionary<long, List<(string Culture, string Name)?>> namesById = [];
    private Schema oldSchema;

    public RemoveLocalizationFromControlProgramParameterNameFieldUpgradeHandler()
    {
        if (UpgradeUtils.ColumnExists("ControlProgramParameterLocalization", "Name"))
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

        hints.Add(new RemoveFieldHint(typeof(ControlProgramParameterLocalization), "Name"));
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
        if (!needUpgrade || upgradeContext.Stage == UpgradeStage.Final || oldSchema == null)
        {
            return;
        }

        var session = Session.Current;
        var directly = session.Services.Get<Lanlafen.Orm.Services.DirectSqlAccessor>();
        var qb = session.Services.Get<Lanlafen.Orm.Services.QueryBuilder>();

        using (var cmd = directly.CreateCommand())
        {
            cmd.CommandText = UpgradeUtils.BuildSelectCommand(oldSchema, qb, "ControlProgramParameterLocalization", "Target.Id", "CultureName", "Name");
            using (var reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    long id = reader.GetInt64(0);
                    string culture = reader.GetFieldValueOrDefault<string>(1);
                    string name = reader.GetFieldValueOrDefault<string>(2);
                    // Rows with a blank culture or name are skipped, so a parameter whose rows are
                    // all blank gets no entry and later a generated name.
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

        // The host's current culture decides which translation wins.
        string preferredCulture = LocalizationManager.CurrentCulture.Name;
        var programs = Query<ControlProgramParameter>.All.ToArray();
        var usedNames = new HashSet<string>();
        foreach (var program in programs)
        {
            // The name is chosen in order: the entry in the preferred culture, otherwise the first
            // entry read, otherwise null. For example, with entries (en, "Speed") and (de,
            // "Tempo"), culture de gives "Tempo" and culture fr gives "Speed".
            string name = namesById.TryGetValue(program.Id, out var list)
                            ? (list.FirstOrDefault(item => item?.Culture == preferredCulture)
                                  ?? list.FirstOrDefault())?.Name
                            : null;
            // A parameter with no stored name, such as Id 42, becomes "CPP#42".
            name ??= $"CPP#{program.Id}";
            // Uniqueness is checked per owner. The \a separator stops the owner id and the name
            // from running together, so owner 1 with name "2x" and owner 12 with name "x" stay
            // distinct. Whichever parameter comes first in the query result keeps the plain name.
            if (!usedNames.Add($"{program.Owner.Id}\a{name}"))
            {
                // A repeat such as "Speed" on parameter 57 becomes "Speed #57".
                name = $"{name} #{program.Id}";
            }

            program.Name = name;
        }
    }
}
