/*
 * Exposes an event's previous and current state keys.
 */
namespace DORSANEX.Adapter.Contracts
{
    public interface IEventHasPreviousState<T>
    {
        T PreviosStateKey { get; }
        T CurrentStateKey { get; }
    }
}
