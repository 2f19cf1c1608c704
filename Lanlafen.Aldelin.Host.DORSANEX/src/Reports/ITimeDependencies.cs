/*
 * Supplies the current time and an awaitable, cancellable delay as one injectable contract.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX.Reports
{
    public interface ITimeDependencies
    {
        DateTimeOffset Now { get; }

        Task DelayAsync(TimeSpan duration, CancellationToken cancellationToken);
    }
}
