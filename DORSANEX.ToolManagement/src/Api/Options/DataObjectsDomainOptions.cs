/*
 * Database settings held as strings: upgrade mode, provider, connection string and default
 * isolation level. The setters are private, so other code can only read them.
 */
namespace DORSANEX.ToolManagement.Api.Options;

public class DataObjectsDomainOptions
{
	public string UpgradeMode { get; private set; }
	public string Provider { get; private set; }
	public string ConnectionString { get; private set; }
	public string DefaultIsolationLevel { get; private set; }
}
