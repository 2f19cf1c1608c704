/*
 * Builds a flat, display-ready snapshot of one driver state on a named server. The constructor
 * gets that server's channel manager from the server manager. It fetches the state, then the
 * driver description by the state's own driver identifier, and copies or derives every property
 * once; nothing is refreshed afterwards.
 */
using System;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.DorsanexClient;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class DriverStateViewModel
    {
        public string Identifier { get; set; }
        public string StateInfo { get; set; }
        public string DriverInfo { get; set; }
        public bool IsActive { get; set; }
        public bool Publish { get; set; }
        public bool CanActivate { get; set; }
        public bool CanDiactivate { get; set; }
        public string DeviceClass { get; set; }
        public int DeviceNumber { get; set; }
        public string Group { get; set; }

        public DriverStateViewModel(string serverName, Guid driverIdentifier, Guid driverStateIdentifier, ServerManager serverManager)
        {
            var channelManager = serverManager.GetChannelManager(serverName);
            var state = channelManager.GetDriverState(driverIdentifier, driverStateIdentifier);
            // The driver is looked up by the identifier stored on the state, not by the
            // driverIdentifier argument.
            var driver = channelManager.GetDriverDescription(state.DriverIdentifier);

            Identifier = state.Identifier.ToString();
            StateInfo = state.Name;
            DriverInfo = $"{driver.Name} ({driver.Identifier})";
            IsActive = state.IsActive;
            Publish = state.Publish;
            // Activation is offered only for an inactive state that has a provider and at least
            // one trigger; for example, an inactive state with zero triggers gives false.
            CanActivate = !state.IsActive && state.Provider != null && state.Triggers.Length > 0;
            CanDiactivate = state.IsActive;
            DeviceClass = state.DeviceClass.GetName();
            DeviceNumber = state.DeviceNumber;
            Group = state.Group;
        }
    }
}
