/*
 * Record event info that also carries the nullable id of its indicator.
 */
using Lanlafen.DORSANEX.EventManager;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IIndicatorEventInfo : IRecordEventInfo
    {
        long? IndicatorId { get; set; }
    }
}
