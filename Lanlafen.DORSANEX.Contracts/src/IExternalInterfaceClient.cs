using Lanlafen.DORSANEX.Contracts.Common.Configuration.ExtendedTypeCustomization;
using Lanlafen.DORSANEX.Contracts.Common.Configuration.TypeCustomization;

namespace Lanlafen.DORSANEX.Contracts
{
    /// <summary>
    /// Representation of external interface without configuration in client part.
    /// </summary>
    public interface IExternalInterfaceClient : IDorsanexServerClient
    {
        /// <summary>
        /// Unique identifier of service method.
        /// </summary>
        public string Id { get; }

        /// <summary>
        /// Common name for Administrator.
        /// </summary>
        public string UserFriendlyName { get; }

        /// <summary>
        /// Enables or disables service.
        /// </summary>
        /// <param name="enable">Determine to enable or disable service</param>
        public ExternalInterfaceState ChangeEnabledState(bool enable);

        /// <summary>
        /// Get current <see cref="ExternalInterfaceState"/>.
        /// </summary>
        /// <returns>Current state.</returns>
        public ExternalInterfaceState GetState();

        /// <summary>
        /// Updates configuration for control driver calls.
        /// </summary>
        /// <param name="configuration">New configuration. For nullable property default value will be used.</param>
        /// <returns>Updated configuration.</returns>
        public ExternalDriversStatesConfiguration UpdateDriverStatesConfiguration(ExternalDriversStatesConfiguration configuration);

        /// <summary>
        /// Get configuration for control driver calls.
        /// </summary>
        /// <returns>Current configuration.</returns>
        public ExternalDriversStatesConfiguration GetDriverStatesConfiguration();
    }

    /// <summary>
    /// Extended machine condition configuration.
    /// </summary>
    /// <typeparam name="TConfiguration"><see cref="ExternalInterfaceConfiguration"/></typeparam>
    public interface IExternalInterfaceClient<TConfiguration> : IExternalInterfaceClient
    {
        /// <summary>
        /// Update current configuration of external service.
        /// </summary>
        /// <param name="config">New values of configuration.</param>
        public void Update(TConfiguration config);

        /// <summary>
        /// Get current configuration.
        /// </summary>
        public TConfiguration GetConfiguration();

        /// <summary>
        /// Returns a default configuration without applying it; Update applies one.
        /// </summary>
        public TConfiguration BuildDefaultConfiguration();
    }
}
