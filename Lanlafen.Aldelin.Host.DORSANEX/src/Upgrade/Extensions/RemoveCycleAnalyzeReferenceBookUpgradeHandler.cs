/*
 * Drops the ReferenceBookOfCycleAnalize types from the model when their table still exists.
 * AddUpgradeHints marks both types for removal, OnPrepare reads the default schema over a separate
 * connection, and OnSchemaReady uses that schema to delete every row of the localization table,
 * except in the final stage.
 */
using Microsoft.Extensions.DependencyInjection;
using Lanlafen.Orm;
using Lanlafen.Orm.Services;
using Lanlafen.Orm.Upgrade;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Sql;
using Lanlafen.Sql.Compiler;
using Lanlafen.Sql.Dml;
using Lanlafen.Sql.Model;

namespace Lanlafen.Aldelin.Host.DORSANEX.Upgrade.Extensions;

public class RemoveCycleAnalyzeReferenceBookUpgradeHandler : DorsanexUpgradeHandlerExtension
{
  private readonly bool needUpgrade;
  private Schema? extractedDefaultSchema;

  public override void AddUpgradeHints(ISet<UpgradeHint> hints)
  {
    base.AddUpgradeHints(hints);
    
    if (!needUpgrade)
    {
      return;
    }
 
    hints.Add(new RemoveTypeHint("Lanlafen.Aldelin.Host.DORSANEX.ReferenceBookOfCycleAnalizeLocalization"));
    hints.Add(new RemoveTypeHint("Lanlafen.Aldelin.Host.DORSANEX.ReferenceBookOfCycleAnalize"));
  }

  public override void OnPrepare()
  {
    base.OnPrepare();
    
    if (!needUpgrade)
    {
      return;
    }
    
    var driver = UpgradeUtils.GetDriver();
    using var connection = driver.CreateConnection();
    connection.Open();
    // The extracted schema is kept so OnSchemaReady can build a table reference to
    // ReferenceBookOfCycleAnalizeLocalization; if it stays null, OnSchemaReady does nothing.
    extractedDefaultSchema = driver.ExtractDefaultSchema(connection);
  }

  public override void OnSchemaReady(UpgradeContext upgradeContext)
  {
    base.OnSchemaReady(upgradeContext);
    
    if (!needUpgrade || upgradeContext.Stage == UpgradeStage.Final || extractedDefaultSchema == null)
    {
      return;
    }
    
    var session = Session.Current;
    var sqlAccessor = session.Services.Get<DirectSqlAccessor>();
    var queryBuilder = session.Services.Get<QueryBuilder>();
    
    // The DELETE has no WHERE clause, so every row of the table is removed; it runs through the
    // current session's accessor.
    var deleteTableQuery =
      SqlDml.Delete(SqlDml.TableRef(extractedDefaultSchema.Tables["ReferenceBookOfCycleAnalizeLocalization"])); 
 
    var compiledQuery = queryBuilder.CompileQuery(deleteTableQuery);
    using var command = sqlAccessor.CreateCommand();
    command.CommandText = compiledQuery.GetCommandText();
    command.ExecuteNonQuery();
  }

  public RemoveCycleAnalyzeReferenceBookUpgradeHandler()
  {
    // Evaluated once at construction: when the table is absent, all three hooks return early.
    needUpgrade = UpgradeUtils.TableExists("ReferenceBookOfCycleAnalize");
  }
}
