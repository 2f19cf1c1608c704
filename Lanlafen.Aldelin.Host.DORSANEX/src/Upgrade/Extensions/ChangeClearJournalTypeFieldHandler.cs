/*
 * Moves ClearJournalEntity rows from a stored type name to the enum field Type, but only when that
 * column does not yet exist. The constructor decides once whether the work is needed, and
 * OnPrepare snapshots the database schema. OnSchemaReady reads Id and TypeName through raw SQL
 * built from that snapshot into the clearJournalTypes map, and OnUpgrade writes the mapped enum
 * values onto the entities. AddUpgradeHints drops the old TypeName and AssemblyName fields. The
 * map and the snapshot are instance state, so all hooks must run in this order on one instance.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using Lanlafen.Core;
using Lanlafen.Orm;
using Lanlafen.Orm.Services;
using Lanlafen.Orm.Upgrade;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Sql;
using Lanlafen.Sql.Dml;

namespace Lanlafen.Aldelin.Host.DORSANEX.Upgrade.Extensions
{
    public class ChangeClearJournalTypeFieldHandler : DorsanexUpgradeHandlerExtension
    {
        /// <summary>
        /// Set at construction and true only when ClearJournalEntity has no Type column. When it is
        /// false, every hook does nothing beyond its base call.
        /// </summary>
        private readonly bool needUpgrade;
        private readonly Dictionary<long, ClearJournalType> clearJournalTypes = new Dictionary<long, ClearJournalType>();
        /// <summary>
        /// Schema snapshot taken in OnPrepare. It stays null unless needUpgrade is set, and
        /// BuildSelectCommand reads the TypeName column through it because the hints remove that
        /// field from the entity.
        /// </summary>
        private Sql.Model.Schema extractedDefaultSchema;

        public ChangeClearJournalTypeFieldHandler()
        {
            if (!UpgradeUtils.ColumnExists(nameof (ClearJournalEntity), nameof (ClearJournalEntity.Type)))
            {
                needUpgrade = true;
            }
        }

        public override void AddUpgradeHints(ISet<UpgradeHint> hints)
        {
            base.AddUpgradeHints(hints);

            if (needUpgrade)
            {
                hints.Add(new RemoveFieldHint(typeof(ClearJournalEntity), "TypeName"));
                hints.Add(new RemoveFieldHint(typeof(ClearJournalEntity), "AssemblyName"));
            }
        }


        public override void OnPrepare()
        {
            base.OnPrepare();

            if (needUpgrade)
            {
                var driver = UpgradeUtils.GetDriver();
                using (var connection = driver.CreateConnection())
                {
                    connection.Open();
                    extractedDefaultSchema = driver.ExtractDefaultSchema(connection);
                }
            }
        }


        public override void OnSchemaReady(UpgradeContext upgradeContext)
        {
            base.OnSchemaReady(upgradeContext);

            // Rows are read in every stage except Final.
            if (!needUpgrade || upgradeContext.Stage == UpgradeStage.Final)
            {
                return;
            }

            var session = Session.Current;
            var accessor = session.Services.Get<DirectSqlAccessor>();
            var queryBuilder = session.Services.Get<QueryBuilder>();

            // Builds a SELECT of the given columns against the snapshot's physical table, not the
            // entity mapping, and compiles it to SQL text with the session's QueryBuilder.
            string BuildSelectCommand(string tableName, string[] columns)
            {
                var table = extractedDefaultSchema.Tables[tableName];
                var tableRef = SqlDml.TableRef(table);
                var query = SqlDml.Select(tableRef);
                query.Columns.AddRange(columns.Select(p => tableRef.Columns[p]));
                return queryBuilder.CompileQuery(query).GetCommandText();
            }

            using (var selectCommand = accessor.CreateCommand())
            {
                selectCommand.CommandText = BuildSelectCommand(nameof (ClearJournalEntity), new[] {nameof (ClearJournalEntity.Id), "TypeName"});

                using (var reader = selectCommand.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Column positions follow the array passed to BuildSelectCommand: 0 is Id
                        // and 1 is TypeName.
                        var id = reader.GetInt64(0);
                        var typeName = reader.GetString(1);
                        // A name GetType does not recognise gives null, and that row gets no map
                        // entry. A repeated Id would make Dictionary.Add throw.
                        var type = GetType(typeName);
                        if (type != null)
                        {
                            clearJournalTypes.Add(id, type.Value);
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

            var clearJournalEntities = Query.All<ClearJournalEntity>();

            // Type is assigned inside IgnoreReadonlyScope.
            using (new IgnoreReadonlyScope())
            {
                clearJournalEntities
                    .ForEach(item =>
                    {
                        // An entity whose Id has no map entry keeps the Type it already has.
                        if (!clearJournalTypes.TryGetValue(item.Id, out var type))
                        {
                            return;
                        }

                        item.Type = type;
                    });
            }

        }

        /// <summary>
        /// Matches the full type name exactly and case-sensitively. Any other string gives null.
        /// </summary>
        private ClearJournalType? GetType(string typeName)
        {
            return typeName switch
            {
                "Lanlafen.Aldelin.Host.DORSANEX.MachineStatisticsEvent" => ClearJournalType.MachineStatisticsEvent,

                "Lanlafen.Aldelin.Host.DORSANEX.MessageEvent" => ClearJournalType.MessageEvent,

                "Lanlafen.Aldelin.Host.DORSANEX.NCProgramEvent" => ClearJournalType.NCProgramEvent,

                "Lanlafen.Aldelin.Host.DORSANEX.NCSubProgramEvent" => ClearJournalType.NCSubProgramEvent,

                "Lanlafen.Aldelin.Host.DORSANEX.ControlProgramEventRecord" => ClearJournalType.ControlProgramEventRecord,

                "Lanlafen.Aldelin.Host.DORSANEX.DownloadProgramRecord" => ClearJournalType.DownloadProgramRecord,

                "Lanlafen.Aldelin.Host.DORSANEX.DownloadSubProgramRecord" => ClearJournalType.DownloadSubProgramRecord,

                "Lanlafen.Aldelin.Host.DORSANEX.EquipmentStateRecord" => ClearJournalType.EquipmentStateRecord,

                "Lanlafen.Aldelin.Host.DORSANEX.EquipmentSwitchedOffStatisticRecord" => ClearJournalType.EquipmentSwitchedOffStatisticRecord,

                "Lanlafen.Aldelin.Host.DORSANEX.MachineModeRecord" => ClearJournalType.MachineModeRecord,

                "Lanlafen.Aldelin.Host.DORSANEX.MachineStateRecord" => ClearJournalType.MachineStateRecord,

                "Lanlafen.Aldelin.Host.DORSANEX.ProcessingProgramRecord" => ClearJournalType.ProcessingProgramRecord,

                "Lanlafen.Aldelin.Host.DORSANEX.ProductionConfirmRecord" => ClearJournalType.ProductionConfirmRecord,

                "Lanlafen.Aldelin.Host.DORSANEX.ServerStatusRecord" => ClearJournalType.ServerStatusRecord,

                "Lanlafen.Aldelin.Host.DORSANEX.SignalRecord" => ClearJournalType.SignalRecord,

                "Lanlafen.Aldelin.Host.DORSANEX.SubProgramRecord" => ClearJournalType.SubProgramRecord,

                _ => null
            };
        }
    }
}
