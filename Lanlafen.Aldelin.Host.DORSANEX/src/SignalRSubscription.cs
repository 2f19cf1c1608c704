using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Базовый класс для реализации подписок SignalR.
    /// </summary>
    /// <typeparam name="T">Параметры подписки SignalR.</typeparam>
    public abstract class SignalRSubscription<T> : IDisposable
        where T : SignalRSubscriptionParams
    {
        /// <summary>
        /// Инициализирует новый экземпляр.
        /// </summary>
        /// <param name="client">Интерфейс клиента.</param>
        /// <param name="request">Параметры подписки.</param>
        protected SignalRSubscription(ISignalRClient client, T request)
        {
            // Client and Request are fixed at construction. Subclasses read them in Subscribe to
            // filter events and to push updates.
            Client = client;
            Request = request;
        }

        /// <summary>
        /// Выполняет подписку.
        /// </summary>
        public abstract void Subscribe();

        /// <summary>
        /// Возвращает интерфейс SignalR-клиента.
        /// </summary>
        public ISignalRClient Client { get; private set; }

        /// <summary>
        /// Возвращает параметры подписки.
        /// </summary>
        public T Request { get; private set; }

        /// <summary>
        /// Освобождает все используемые ресурсы.
        /// </summary>
        public abstract void Dispose();
    }
}
