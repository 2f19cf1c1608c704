using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;


/// <summary>
/// Статик для <see cref="LogTreeViewModel"/>
/// </summary>
public class LogTreeViewModelStatic : LogTreeViewModel
{
  /// <summary>
  /// Only passes the log node data to the base view model; it adds no members of its own.
  /// </summary>
  public LogTreeViewModelStatic(long ownerId, string serverName, string name, DriverStateConfigurationInfo driverStateConfigurationInfo)
    : base(ownerId, serverName, name, driverStateConfigurationInfo)
  {
  }
}
