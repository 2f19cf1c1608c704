/*
 * Contract for a disposable listener that raises each received message as TModel, along with log
 * text.
 */
using System;

namespace DORSANEX.Core.MessageQueues.MessageQueues
{
    public interface IConsumer<TModel> : IDisposable
    {
        event EventHandler<TModel> ReceiveMessage;
        event EventHandler<string> Logging;

        void StartListen();
        void StopListen();
    }
}
