/*
 * Constant identifier strings for the permissions to act as a microservice or gateway and to
 * manage microservices.
 */
namespace DORSANEX.Core.Microservice;

public static class CorePermissions
{
    public const string ActAsMicroservice = "7251501F-4050-4E82-845A-080A550369CA";
    public const string ActAsGateway = "D0D81B8E-FCEF-4187-9392-E75442A7C42B";
    public const string ManageMicroservices = "5A54CA69-0B1D-4267-A81F-26F5E06870A4";
}
