using IExternalInterfaceState = Lanlafen.DORSANEX.Contracts.ExternalInterfaceState;
using ExternalDriversStatesConfiguration = Lanlafen.DORSANEX.Contracts.ExternalDriversStatesConfiguration;

namespace Lanlafen.DORSANEX.DorsanexClient
{
  /// <summary>
  ///   Represents an external interface client, that allows to interact with external interface.
  /// </summary>
  public interface IExternalInterfaceClient: IDorsanexServerClient
  {
    /// <summary>
    /// Gets external interface name
    /// </summary>
    string Id { get; } 
    /// <summary>
    /// Gets a user-friendly name of the external interface
    /// </summary>
    string UserFriendlyName { get; }

    /// <summary>
    /// Enables/disables external interface 
    /// </summary>
    /// <param name="enable">Shows, should interface be enabled or disabled</param>
    IExternalInterfaceState ChangeEnabledState(bool enable);

    /// <summary>
    /// Gets state of the external-driver (enabled or disabled)
    /// </summary>
    IExternalInterfaceState GetState();

    /// <summary>
    /// Updates driver states configuration
    /// </summary>
    ExternalDriversStatesConfiguration UpdateDriverStatesConfiguration(ExternalDriversStatesConfiguration configuration);

    /// <summary>
    /// Allows user to get driver states configuration
    /// </summary>
    ExternalDriversStatesConfiguration GetDriverStatesConfiguration();
  }

  /// <summary>
  /// Typed variant of the external interface client. TConfiguration has no constraints, so each
  /// interface defines its own configuration shape. The base interface lets callers work with a
  /// client without knowing that type.
  /// </summary>
  public interface IExternalInterfaceClient<TConfiguration>: IExternalInterfaceClient
  {
    /// <summary>
    ///   Applies specified configuration
    /// </summary>
    /// <param name = "config">Configuration object to apply</param>
    void Update(TConfiguration config);

    /// <summary>
    ///   Loads the current configuration of the external interface
    /// </summary>
    TConfiguration GetConfiguration();

    /// <summary>
    ///   Builds the default configuration for the external interface
    /// </summary>
    TConfiguration BuildDefaultConfiguration();
  }
}
