/*
 * Upgrade extension that empties the LastEventTimestamp table when that table exists but has no
 * DriverIdentifier column. The constructor decides this from the schema present before the
 * upgrade. OnPrepare then opens its own connection from the upgrade driver, extracts the default
 * schema and deletes every row of the table.
 */
using System.Data.Common;
using Microsoft.Extensions.Logging;
using Lanlafen.Orm;
using Lanlafen.Orm.Providers;
using Lanlafen.Orm.Upgrade;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Sql;
using Lanlafen.Sql.Dml;
using Lanlafen.Sql.Model;


namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class DorsanexServerAsyncUpgradeHandler : DorsanexUpgradeHandlerExtension
  {
    private readonly bool needUpgrade;
    private Schema extractedDefaultSchema;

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
        extractedDefaultSchema = driver.ExtractDefaultSchema(connection);

        // The DELETE has no WHERE clause, so it removes all rows.
        var delete = SqlDml.Delete(SqlDml.TableRef((DataTable)extractedDefaultSchema.Tables["LastEventTimestamp"]));
        using var cmd = connection.CreateCommand(delete);
        cmd.ExecuteNonQuery();
      }
    }

    public DorsanexServerAsyncUpgradeHandler()
    {
      needUpgrade = UpgradeUtils.TableExists("LastEventTimestamp") &&
        !UpgradeUtils.ColumnExists("LastEventTimestamp", "DriverIdentifier");
    }
  }
}
