/*
 * Returns lightweight last-event info for the given driver identifiers.
 */
using Lanlafen.DORSANEX.EventManager;
// ReSharper disable once CheckNamespace
namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface ILastEventInfoService
{
    IEnumerable<ILighweightEventInfo> Get(Guid[] driverIdentifiers);
}
