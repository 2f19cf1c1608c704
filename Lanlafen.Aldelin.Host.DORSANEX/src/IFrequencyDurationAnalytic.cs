/*
 * Returns frequency and duration event info matching a filter, asynchronously and cancellably.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IFrequencyDurationAnalytic
{
    Task<IReadOnlyList<FrequencyDurationEventInfo>> GetDataAsync(
        FrequencyDurationAnalyticFilter filter,
        CancellationToken cancellationToken);
}
