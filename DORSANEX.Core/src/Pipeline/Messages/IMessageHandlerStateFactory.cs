/*
 * Produces a handler state, optionally from the current state passed in.
 */
namespace DORSANEX.Core.Pipeline.Messages;

public interface IMessageHandlerStateFactory<TState>
{
    TState Build(TState currentState = default);
}
