using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Статик для <see cref="LogTreeViewModel"/>
/// </summary>
public class LogTreeViewModelStatic : LogTreeViewModel
{
  public LogTreeViewModelStatic(long ownerId, string serverName, string name, DriverStateConfigurationInfo driverStateConfigurationInfo)
    : base(ownerId, serverName, name, driverStateConfigurationInfo)
  {
  }
}
