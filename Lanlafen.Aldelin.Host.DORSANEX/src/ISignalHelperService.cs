/*
 * Supplies lookup lists for signal editing: device names by provider type, indicator names for
 * given work centres, and message templates.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface ISignalHelperService
    {
        string[] GetDeviceNames(SignalProviderType providerType, string name, long signalId);
        string[] GetIndicatorNames(long[] workCenterIds);
        IdNameModel[] GetMessageTemplates();
    }
}
