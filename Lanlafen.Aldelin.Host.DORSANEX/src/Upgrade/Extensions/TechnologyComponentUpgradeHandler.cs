using System.Collections.Generic;
using System.Data.Common;
using Lanlafen.Orm;
using Lanlafen.Orm.Services;
using Lanlafen.Orm.Upgrade;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Sql;
using Lanlafen.Sql.Compiler;
using Lanlafen.Sql.Dml;
using Lanlafen.Sql.Model;

namespace Lanlafen.Aldelin.Host.DORSANEX.Upgrade.Extensions
{
  /// <summary>
  /// Upgrade extension for three tables whose Component.Id has a foreign key to ProductVersion.
  /// OnPrepare takes a schema snapshot; AddUpgradeHints uses it to set a flag and a
  /// ChangeFieldTypeHint for each such table; OnUpgrade deletes the JobComponentReservation and
  /// ComponentConsumption rows and rewrites TechnologyComponent rows. OnPrepare must run before the
  /// other two, because a null snapshot makes both return without effect.
  /// </summary>
  public class TechnologyComponentUpgradeHandler : DorsanexUpgradeHandlerExtension
  {
    /// <summary>
    /// Each of these three flags is set only in AddUpgradeHints, together with a hint, and read in
    /// OnUpgrade.
    /// </summary>
    private bool jobComponentReservationOld;
    private bool componentConsumptionOld;
    private bool technologyComponentOld;
    /// <summary>
    /// Schema read from the database in OnPrepare; all table and column lookups below use it.
    /// </summary>
    private Schema extractedSchema;

    public override void OnPrepare()
    {
      base.OnPrepare();

      var driver = UpgradeUtils.GetDriver();

      using (var conn = driver.CreateConnection()) {
        conn.Open();

        extractedSchema = driver.ExtractDefaultSchema(conn);
      }
    }

    public override void AddUpgradeHints(ISet<UpgradeHint> hints)
    {
      base.AddUpgradeHints(hints);

      if (extractedSchema == null) {
        return;
      }

      // Checks whether the table's Component.Id column still references the Id column of
      // ProductVersion.
      if (UpgradeUtils.ForeignKeyExists("JobComponentReservation", "Component.Id", "ProductVersion", "Id", extractedSchema) == true) {
        jobComponentReservationOld = true;
        hints.Add(new ChangeFieldTypeHint(typeof(JobComponentReservation), "Component"));
      }

      if (UpgradeUtils.ForeignKeyExists("ComponentConsumption", "Component.Id", "ProductVersion", "Id", extractedSchema) == true) {
        componentConsumptionOld = true;
        hints.Add(new ChangeFieldTypeHint(typeof(ComponentConsumption), "Component"));
      }

      if (UpgradeUtils.ForeignKeyExists("TechnologyComponent", "Component.Id", "ProductVersion", "Id", extractedSchema) == true) {
        technologyComponentOld = true;
        hints.Add(new ChangeFieldTypeHint(typeof(TechnologyComponent), "Component"));
      }
    }

    public override void OnUpgrade(HostUpgradeContext upgradeContext)
    {
      base.OnUpgrade(upgradeContext);

      if (extractedSchema == null) {
        return;
      }

      // OnUpgrade needs an active Session.Current, whose services supply the direct SQL accessor
      // and the query builder.
      var session = Session.Current;

      var accessor = session.Services.Get<DirectSqlAccessor>();
      var builder = session.Services.Get<QueryBuilder>();

      // One command is reused for every statement, its text replaced before each execution.
      using (var command = accessor.CreateCommand()) {
        if (jobComponentReservationOld) {
          // Reservation rows are deleted outright instead of being converted.
          var deleteQuery = SqlDml.Delete(SqlDml.TableRef(extractedSchema.Tables["JobComponentReservation"]));

          command.CommandText = builder.CompileQuery(deleteQuery).GetCommandText();
          command.ExecuteNonQuery();
        }


        if (componentConsumptionOld) {
          // Consumption rows are likewise deleted outright.
          var deleteQuery = SqlDml.Delete(SqlDml.TableRef(extractedSchema.Tables["ComponentConsumption"]));

          command.CommandText = builder.CompileQuery(deleteQuery).GetCommandText();
          command.ExecuteNonQuery();
        }


        // Each Component.Id holding a ProductVersion id is replaced by that version's Product.Id.
        // Example: a row with Id 5 and Component.Id 12, where ProductVersion 12 has Product.Id 3,
        // ends with Component.Id 3.
        if (technologyComponentOld) {
          var tableRef = SqlDml.TableRef(extractedSchema.Tables["TechnologyComponent"]);
          var idColumn = tableRef.Columns["Id"];
          var componentIdColumn = tableRef.Columns["Component.Id"];

          var select1 = SqlDml.Select(tableRef);
          select1.Columns.Add(idColumn);
          select1.Columns.Add(componentIdColumn);

          command.CommandText = builder.CompileQuery(select1).GetCommandText();
          // Both maps are filled completely, with each reader closed, before any update reuses the
          // command.
          var technologyComponents = new Dictionary<long, long>();
          using (var reader = command.ExecuteReader()) {
            while (reader.Read()) {
              var technologyComponentId = reader.GetInt64(0);
              var componentId = reader.GetInt64(1);
              technologyComponents.Add(technologyComponentId, componentId);
            }
          }

          var tableRef2 = SqlDml.TableRef(extractedSchema.Tables["ProductVersion"]);
          var select2 = SqlDml.Select(tableRef2);
          select2.Columns.Add(tableRef2.Columns["Id"]);
          select2.Columns.Add(tableRef2.Columns["Product.Id"]);

          command.CommandText = builder.CompileQuery(select2).GetCommandText();
          // Holds every ProductVersion, not only the referenced ones, keyed by Id with Product.Id
          // as value.
          var productVersions = new Dictionary<long, long>();
          using (var reader = command.ExecuteReader()) {
            while (reader.Read()) {
              var productVersionId = reader.GetInt64(0);
              var productId = reader.GetInt64(1);
              productVersions.Add(productVersionId, productId);
            }
          }

          var update = SqlDml.Update(tableRef);
          // The column is added once with null so that the indexer below can replace its value for
          // each row.
          update.Values.Add(componentIdColumn, null);
          foreach (var tc in technologyComponents) {
            // A Component.Id with no matching ProductVersion makes the indexer throw
            // KeyNotFoundException, which stops the loop.
            update.Values[componentIdColumn] = SqlDml.Literal(productVersions[tc.Value]);
            // The same update object is recompiled on each pass, so one UPDATE runs per
            // TechnologyComponent row.
            update.Where = SqlDml.Equals(idColumn, SqlDml.Literal(tc.Key));
            SqlCompilationResult cr = builder.CompileQuery(update);
            command.CommandText = cr.GetCommandText();
            _ = command.ExecuteNonQuery();
          }
        }
      }
    }
  }
}
