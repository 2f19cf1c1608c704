/*
 * Holds database connection settings, whose private setter is filled by the non-public binding.
 */
using DORSANEX.Core.DO;
using DORSANEX.Core.Microservice.Options;

namespace DORSANEX.Audit.Options;

public class UserActionsLogOptions
{
    public DatabaseConnectionOptions DatabaseConnection { get; private set; }
}
