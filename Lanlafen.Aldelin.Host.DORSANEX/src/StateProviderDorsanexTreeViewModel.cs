/*
 * Tree node for the provider of one driver state, labelled with the text of the provider type.
 */
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Элемент дерева системы - провайдер состояния драйвера
    /// </summary>
    public class StateProviderDorsanexTreeViewModel : BaseDorsanexTreeViewModel
    {
        public Guid DriverIdentifier { get; set; }

        public Guid DriverStateIdentifier { get; set; }

        public bool HasItems { get; set; }

        /// <summary>
        /// The id joins the provider type text, the driver identifier and the state identifier, so
        /// equal provider types on different states or drivers stay distinct.
        /// </summary>
        public StateProviderDorsanexTreeViewModel(string serverName, long serverId, Guid driverIdentifier, Guid driverStateDriverStateIdentifier, StateProviderInfo stateProviderInfo) 
            : base(stateProviderInfo.Type + driverIdentifier.ToString() + driverStateDriverStateIdentifier, stateProviderInfo.Type.ToString(), Types.Provider, serverName, serverId)
        {
            DriverIdentifier = driverIdentifier;
            DriverStateIdentifier = driverStateDriverStateIdentifier;
            HasItems = false;
        }
    }
}
