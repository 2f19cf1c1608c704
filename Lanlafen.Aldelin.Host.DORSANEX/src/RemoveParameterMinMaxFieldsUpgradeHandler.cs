/*
 * Moves Min and Max values from ControlProgramParameter and ControlProgramParameterRedefinition
 * rows into ParameterThreshold entities linked to the predefined min and max threshold
 * descriptors. The constructor decides once whether ControlProgramParameter still has a Min
 * column, and every hook returns early when it doesn't. OnPrepare extracts the default schema over
 * a raw connection. AddUpgradeHints asks for the four Min/Max fields to be removed. OnSchemaReady
 * uses the extracted schema to read Id, Min and Max from both tables into two dictionaries.
 * OnUpgrade turns those dictionaries into threshold entities, so it creates none when
 * OnSchemaReady has not filled them.
 */
using System.Data.Common;
using Lanlafen.Orm;
using Lanlafen.Orm.Services;
using Lanlafen.Orm.Upgrade;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.DORSANEX.PredefinedData;
using Lanlafen.Sql;
using Lanlafen.Sql.Dml;
using Lanlafen.Sql.Model;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class RemoveParameterMinMaxFieldsUpgradeHandler : DorsanexUpgradeHandlerExtension
{
    private readonly bool needUpgrade;
    /// <summary>
    /// Keyed by entity Id with the raw column values. Dictionary.Add throws if the same Id is read
    /// twice.
    /// </summary>
    private readonly Dictionary<long, (double? Min, double? Max)> parameterMinMax = [];
    private readonly Dictionary<long, (double? Min, double? Max)> redefinitionMinMax = [];
    /// <summary>
    /// Set by OnPrepare; while it is null, OnSchemaReady reads nothing.
    /// </summary>
    private Schema? extractedDefaultSchema;

    public override void AddUpgradeHints(ISet<UpgradeHint> hints)
    {
        base.AddUpgradeHints(hints);
        if (!needUpgrade) {
            return;
        }

        hints.Add(new RemoveFieldHint(typeof(ControlProgramParameter), "Min"));
        hints.Add(new RemoveFieldHint(typeof(ControlProgramParameter), "Max"));

        hints.Add(new RemoveFieldHint(typeof(ControlProgramParameterRedefinition), "Min"));
        hints.Add(new RemoveFieldHint(typeof(ControlProgramParameterRedefinition), "Max"));
    }

    public override void OnPrepare()
    {
        base.OnPrepare();
        if (!needUpgrade) {
            return;
        }

        var driver = UpgradeUtils.GetDriver();
        using var connection = driver.CreateConnection();
        connection.Open();
        extractedDefaultSchema = driver.ExtractDefaultSchema(connection);
    }

    public override void OnSchemaReady(UpgradeContext upgradeContext)
    {
        base.OnSchemaReady(upgradeContext);
        // Skips the Final stage, so the values are only read during the earlier schema stage.
        if (!needUpgrade || upgradeContext.Stage == UpgradeStage.Final || extractedDefaultSchema is null) {
            return;
        }

        var session = Session.Current;
        var sqlAccessor = session.Services.Get<DirectSqlAccessor>();
        var queryBuilder = session.Services.Get<QueryBuilder>();

        // Builds the SELECT from the extracted database schema rather than the entity model, so it
        // can name the Min and Max columns that the hints remove. QueryBuilder then compiles it
        // into the driver's SQL text.
        string BuildSelectCommand(string tableName, string[] columns)
        {
            var tableRef = SqlDml.TableRef(extractedDefaultSchema.Tables[tableName]);
            var select = SqlDml.Select(tableRef);
            select.Columns.AddRange(columns.Select(column => tableRef.Columns[column]));

            var processedQuery = queryBuilder.CompileQuery(select);
            return processedQuery.GetCommandText();
        }

        using (var command1 = sqlAccessor.CreateCommand()) {
            command1.CommandText = BuildSelectCommand("ControlProgramParameter", ["Id", "Min", "Max"]);

            using var reader = command1.ExecuteReader();
            while (reader.Read()) {
                // Ordinals follow the column array passed to BuildSelectCommand: 0 is Id, 1 is
                // Min, 2 is Max.
                var id = reader.GetInt64(0);
                var min = reader.GetFieldValueOrDefault<double?>(1);
                var max = reader.GetFieldValueOrDefault<double?>(2);
                parameterMinMax.Add(id, (min, max));
            }
        }

        using (var command = sqlAccessor.CreateCommand()) {
            command.CommandText = BuildSelectCommand("ControlProgramParameterRedefinition", ["Id", "Min", "Max"]);

            using var reader = command.ExecuteReader();
            while (reader.Read()) {
                var id = reader.GetInt64(0);
                var min = reader.GetFieldValueOrDefault<double?>(1);
                var max = reader.GetFieldValueOrDefault<double?>(2);
                redefinitionMinMax.Add(id, (min, max));
            }
        }
    }

    public override void OnUpgrade(HostUpgradeContext upgradeContext)
    {
        base.OnUpgrade(upgradeContext);
        if (!needUpgrade) {
            return;
        }

        // Create PredefinedThresholdDescriptors to get access to predefined threshold descriptors
        new ThresholdDescriptorInitializer().OnInitialize();

        // Save changes to materialize the new predefined threshold descriptors
        Session.Current.SaveChanges();

        // Single throws unless exactly one descriptor has this InnerGuid, which is why the
        // initializer and SaveChanges above come first. The variable holds the descriptor entity
        // itself.
        var predefinedMinDescriptorId =
            Query
                .All<ThresholdDescriptor>()
                .Single(descriptor => descriptor.InnerGuid == PredefinedThresholdDescriptors.MinThresholdDescriptorInnerGuid);

        var predefinedMaxDescriptorId =
            Query
                .All<ThresholdDescriptor>()
                .Single(descriptor => descriptor.InnerGuid == PredefinedThresholdDescriptors.MaxThresholdDescriptorInnerGuid);

        // SaveChanges runs on every 40th parameter. For example, with 95 parameters it saves after
        // 40 and 80, and the call after the loop saves the last 15.
        var saveSessionCounter = 0;
        var saveSessionThreshold = 40;
        // Each parameter gets two thresholds, min and max, even when the stored value was null;
        // ConvertToDecimal then passes null into Value.
        foreach (var item in parameterMinMax) {
            var parameter =
                Query.Single<ControlProgramParameter>(item.Key);

            var min = new ParameterThreshold {
                Parameter = parameter,
                ThresholdDescriptor = predefinedMinDescriptorId,
                Value = ConvertToDecimal(item.Value.Min)
            };

            var max = new ParameterThreshold {
                Parameter = parameter,
                ThresholdDescriptor = predefinedMaxDescriptorId,
                Value = ConvertToDecimal(item.Value.Max)
            };

            if (++saveSessionCounter % saveSessionThreshold == 0) {
                Session.Current.SaveChanges();
            }
        }

        Session.Current.SaveChanges();

        saveSessionCounter = 0;
        saveSessionThreshold = 30;
        foreach (var item in redefinitionMinMax) {
            // Filters by Id and projects the redefinition together with its Parameter, so both
            // come from one query. Single throws if the Id no longer matches a row.
            var redefinition =
                Query.All<ControlProgramParameterRedefinition>().Where(redefinition => redefinition.Id == item.Key);

            var parameter =
                redefinition.Select(redefinition => new {Redefinition = redefinition, Parameter = redefinition.Parameter}).Single();

            // Unlike the parameter-level thresholds above, these carry both the owning Parameter
            // and the Redefinition.
            var min = new ParameterThreshold {
                Parameter = parameter.Parameter,
                Redefinition = parameter.Redefinition,
                ThresholdDescriptor = predefinedMinDescriptorId,
                Value = ConvertToDecimal(item.Value.Min)
            };

            var max = new ParameterThreshold {
                Parameter = parameter.Parameter,
                Redefinition = parameter.Redefinition,
                ThresholdDescriptor = predefinedMaxDescriptorId,
                Value = ConvertToDecimal(item.Value.Max)
            };

            if (++saveSessionCounter % saveSessionThreshold == 0) {
                Session.Current.SaveChanges();
            }
        }

        Session.Current.SaveChanges();
    }

    /// <summary>
    /// Null stays null, and 12.5 becomes 12.5m. Convert.ToDecimal throws OverflowException for NaN,
    /// infinities or values outside the decimal range.
    /// </summary>
    private static decimal? ConvertToDecimal(double? value) => value is null ? null : Convert.ToDecimal(value);

    /// <summary>
    /// True only while the Min column still exists, so a database that has already been migrated
    /// makes every hook a no-op.
    /// </summary>
    public RemoveParameterMinMaxFieldsUpgradeHandler()
    {
        if (UpgradeUtils.ColumnExists(nameof(ControlProgramParameter), "Min")) {
            needUpgrade = true;
        }
    }
}
