/*
 * Service that can be started and stopped and reports its RuntimeState.
 */
namespace DORSANEX.Core;

public interface IRuntimeService
{
    RuntimeState State { get; }

    void Start();
    void Stop();
}
