/*
 * Upgrade extension that drops the DriverStateIdentifier column of LastEventTimestamp. The
 * constructor checks once that the table and the column exist, and both later methods do nothing
 * otherwise. AddUpgradeHints requests removal of the field, and OnPrepare deletes every row of the
 * table through its own connection.
 */
using System.Collections.Generic;
using System.Data.Common;
using Lanlafen.Orm.Upgrade;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Sql;
using Lanlafen.Sql.Dml;

namespace Lanlafen.Aldelin.Host.DORSANEX.Upgrade.Extensions
{
  public class LastEventTimestampDriverStateIdentifierUpgradeHandler : DorsanexUpgradeHandlerExtension
  {
    private const string DriverStateIdentifierColumnName = "DriverStateIdentifier";
    private readonly bool needUpgrade;

    public LastEventTimestampDriverStateIdentifierUpgradeHandler()
    {
      // The table check comes first, so ColumnExists is only reached when the table is present.
      needUpgrade = UpgradeUtils.TableExists(nameof(LastEventTimestamp))
                  && UpgradeUtils.ColumnExists(nameof(LastEventTimestamp), DriverStateIdentifierColumnName);
    }

    public override void AddUpgradeHints(ISet<UpgradeHint> hints)
    {
      if (!needUpgrade) {
        return;
      }

      hints.Add(new RemoveFieldHint(typeof(LastEventTimestamp), DriverStateIdentifierColumnName));
    }

    public override void OnPrepare()
    {
      base.OnPrepare();

      if (!needUpgrade) {
        return;
      }

      // The deletion runs on a separate connection opened here and closed by the using block.
      var driver = UpgradeUtils.GetDriver();

      using (var conn = driver.CreateConnection()) {
        conn.Open();

        var schema = driver.ExtractDefaultSchema(conn);

        // The table is looked up by its literal name in the extracted default schema.
        var table = SqlDml.TableRef(schema.Tables["LastEventTimestamp"]);

        // The delete has no Where clause, so every row of the table is removed.
        var query = SqlDml.Delete(table);

        using (var command = conn.CreateCommand(query)) {
          command.ExecuteNonQuery();
        }
      }
    }
  }
}
