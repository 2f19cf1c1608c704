/*
 * Named service that initializes itself from a microservice settings URI.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IMicroserviceInitializationService
{
    string Name { get; }
    void Initialize(Uri microserviceSettingUri);
}
