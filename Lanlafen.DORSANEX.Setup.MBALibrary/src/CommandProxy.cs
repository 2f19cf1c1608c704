/*
 * Settable holder of the display mode and launch action, copied from a Burn Command or filled in
 * directly through the parameterless constructor.
 */
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
  /// <inheritdoc />
  public class CommandProxy : ICommandProxy
  {
    public CommandProxy()
    {
    }

    public CommandProxy(Command command)
    {
      Display = command.Display;
      Action = command.Action;
    }

    /// <inheritdoc />
    public Display Display { get; set; }

    /// <inheritdoc />
    public LaunchAction Action { get; set; }
  }
}
