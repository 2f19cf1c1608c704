/*
 * Holds the name of the header that carries a microservice version.
 */
namespace DORSANEX.Core.Microservice;

public static class CoreConstants
{
    public const string MicroserviceVersionHeader = "Microservice-version";
}
