/*
 * Carries each control program parameter's old NominalValue over into a ParameterThreshold row
 * while the column is removed. The constructor checks for the column. OnPrepare captures the old
 * schema. OnSchemaReady reads the non-null values by parameter id. OnUpgrade makes sure the
 * predefined threshold descriptors exist, finds the nominal one and creates one threshold per
 * stored value.
 */
using System.Collections.Generic;
using Lanlafen.Orm;
using Lanlafen.Orm.Upgrade;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.DORSANEX.PredefinedData;
using Lanlafen.Sql;
using Lanlafen.Sql.Model;
using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX.Upgrade.Extensions;

/// <summary>
/// Reads old NominalValue per parameter before the column is removed by the upgrade hint, and
/// stores each value as the parameter's Nominal threshold.
/// </summary>
public class RemoveNominalValueFieldUpgradeHandler : DorsanexUpgradeHandlerExtension
{
    private readonly bool needUpgrade;
    /// <summary>
    /// Only parameters whose old value was not null are stored, so a parameter with a null
    /// NominalValue gets no threshold.
    /// </summary>
    private readonly Dictionary<long, decimal?> nominalByParameterId = [];
    private Schema oldSchema;

    public RemoveNominalValueFieldUpgradeHandler()
    {
        if (UpgradeUtils.ColumnExists("ControlProgramParameter", "NominalValue"))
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

        hints.Add(new RemoveFieldHint(typeof(ControlProgramParameter), "NominalValue"));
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
            // The old schema lets the select name the NominalValue column, which the new model no
            // longer maps.
            cmd.CommandText = UpgradeUtils.BuildSelectCommand(oldSchema, qb, "ControlProgramParameter", "Id", "NominalValue");
            using (var reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    long id = reader.GetInt64(0);
                    decimal? nominal = reader.GetFieldValueOrDefault<decimal?>(1);
                    if (nominal.HasValue)
                    {
                        nominalByParameterId.Add(id, nominal);
                    }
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

        // The predefined threshold descriptors are created if there are none yet, and saved so the
        // query below finds them.
        new ThresholdDescriptorInitializer().OnInitialize();
        Session.Current.SaveChanges();

        // Single throws unless exactly one descriptor carries the nominal inner Guid.
        var nominalDescriptor = Query.All<ThresholdDescriptor>()
            .Single(descriptor => descriptor.InnerGuid == PredefinedThresholdDescriptors.NominalThresholdDescriptorInnerGuid);

        // One ParameterThreshold is created per stored pair. For example, parameter 15 with value
        // 2.5 gets a nominal threshold of 2.5.
        foreach (var (parameterId, nominal) in nominalByParameterId)
        {
            _ = new ParameterThreshold
            {
                Parameter = Query.Single<ControlProgramParameter>(parameterId),
                ThresholdDescriptor = nominalDescriptor,
                Value = nominal
            };
        }
    }
}
