/*
 * Immutable notice that a named microservice's settings changed, carrying its name, a Guid and the
 * kind of change.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class MicroserviceSettingsChanged
{
  public MicroserviceSettingsChanged(string microserviceName, Guid guid, MicroserviceSettingsChangeType changeType)
  {
    MicroserviceName = microserviceName;
    Guid = guid;
    ChangeType = changeType;
  }
  
  public string MicroserviceName { get; }
  public MicroserviceSettingsChangeType ChangeType { get; }
  public Guid Guid { get; }
}
