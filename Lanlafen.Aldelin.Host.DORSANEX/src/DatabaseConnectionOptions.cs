/*
 * Settings for the database connection, schema upgrade mode, table rebuilding and maximum record
 * size.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class DatabaseConnectionOptions
{
    public string Provider { get; set; }
    public string ConnectionString { get; set; }
    public string UpgradeMode { get; set; }
    public bool RebuildTables { get; set; }
    public int MaxRecordSize { get; set; }
}
