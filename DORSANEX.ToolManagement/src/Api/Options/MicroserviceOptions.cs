/*
 * Top-level service options holding the database connection settings behind a private setter.
 */
namespace DORSANEX.ToolManagement.Api.Options;

public class MicroserviceOptions
{
	public DataObjectsDomainOptions DatabaseConnection { get; private set; }
}
