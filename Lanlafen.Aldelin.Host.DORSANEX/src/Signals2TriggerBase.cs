using System;
using System.Threading;
using System.Threading.Tasks;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public abstract class Signals2TriggerBase : ISignals2TriggerBase
{
    #region Properties

    /// <summary>
    /// Идентификатор ровняется Signals2ScriptBase.Id сущности Signals2ScriptTrigger
    /// </summary>
    public long Id { get; set; }

    /// <summary>
    /// Инфрастуктура может подписываться на получение сигналов
    /// </summary>
    public event Action<Signals2ScriptEventArgs> OnHandler;

    /// <summary>
    /// Инфрастуктура может подписываться на получение исключений
    /// </summary>
    public event Action<Signals2ScriptEventArgs> OnError;
    public CancellationToken CancellationToken { get; set; }
    #endregion Properties

    #region Methods

    /// <summary>
    /// Скрипт вызывает для неслучайных ошибок в работе скрипта <see cref="OnError"/>.
    /// </summary>
    /// <param name="message">Сообщение для расширения стандартной реакции на ошибки</param>
    protected void OnSignalError(string message)
    {
        // Error events carry no Sender, only the trigger id and the message.
        OnError?.Invoke(new()
        {
            TriggerId = Id,
            Obj = message
        });
    }

    /// <summary>
    /// Скрипт вызывает делегат <see cref="OnHandler"/> для общения с инфрастуктурой
    /// </summary>
    protected void OnSignal(object obj)
    {
        // Raising an event with no subscribers does nothing. Subscribers run synchronously on the
        // script's thread.
        OnHandler?.Invoke(new()
        {
            Sender = this,
            TriggerId = Id,
            Obj = obj
        });
    }

    public abstract Task StartAsync();
    public abstract Task StopAsync();


    /// <summary>
    /// Derived classes that override this should call the base method so that both subscriber lists
    /// are dropped.
    /// </summary>
    public virtual void Dispose()
    {
        // Clearing the events releases subscriber references, so a disposed trigger can no longer
        // raise signals.
        OnHandler = null;
        OnError = null;
    }
    #endregion Methods
}
