/*
 * Fetches a state provider by server and driver ids, and default simple or script provider content
 * by state name.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX.StateProvider
{
    public interface IStateProviderService
    {
        StateProviderViewModel GetStateProvider(string serverName, Guid driverIdentifier, Guid driverStateIdentifier);
        IEnumerable<NameSnapshotItemPairInfoViewModel> GetSimpleStateProviderDefault(string stateName);
        string GetScriptStateProviderDefault(string stateName);
    }
}
