using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Подписка для передачи уведомлений о едином событии регистрации мастера.
    /// </summary>
    public sealed class MasterRegistrationSubscription : SignalRSubscription<MasterRegistrationSubscriptionParams>
    {
        /// <summary>
        /// Инициализирует экземпляр класса.
        /// </summary>
        /// <param name="notifier">Сервис выгрузки уведомлений о событии регистрации мастера.</param>
        /// <param name="client">Интерфейс SignalR-клиента.</param>
        /// <param name="request">Параметры подписки.</param>
        public MasterRegistrationSubscription(MasterRegistrationNotificationService notifier, ISignalRClient client, MasterRegistrationSubscriptionParams request)
            : base(client, request)
        {
            // The notifier is kept only so that Subscribe can attach to it later. Construction
            // alone delivers nothing.
            this.notifier = notifier;
        }

        /// <summary>
        /// Оформляет подписку на публикацию событий установки мастера.
        /// </summary>
        public override void Subscribe()
        {
            // The handle is stored so Dispose can detach. Calling Subscribe twice would overwrite
            // the first handle, and only the second would be disposed.
            this.subscription = notifier.Subscribe(@event => this.Client.MasterRegistrationChanged(@event));
        }

        /// <inheritdoc/>
        public override void Dispose()
        {
            // The null check lets Dispose run safely when Subscribe was never called.
            this.subscription?.Dispose();
        }

        private IDisposable? subscription;

        private readonly MasterRegistrationNotificationService notifier;
    }
}
