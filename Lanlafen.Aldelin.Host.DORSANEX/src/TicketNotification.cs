using Lanlafen.Orm;
using Lanlafen.Orm.Validation;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.DORSANEX.Host.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Уведомления при работе с заявками.
    /// </summary>
    [HierarchyRoot]
    [Title("title_ticketNotifications")]
    [Lanlafen.Orm.Weaving.EntityType]
    public class TicketNotification : ReferenceBookBase, IDPALocalizable<TicketNotificationLocalization>
    {
        /// <summary>
        /// Локализации для полей с локализацией 
        /// </summary>
        [Field]
        public DORSANEXLocalizationSet<TicketNotificationLocalization> Localizations { get; private set; }

        /// <inheritdoc/>
        [Title("title_name")]
        [LocalizableField]
        [NotNullOrEmptyConstraint]
        public string Name
        {
            // Name lives in the current-language localization; setting it under one language
            // leaves the other translations unchanged.
            get => Localizations.Current.Name;
            // The not-empty rule is checked against the current localization only, not against
            // every language.
            set => Localizations.Current.Name = value;
        }

        /// <summary>
        /// Фильтры
        /// </summary>
        [Field]
        [Title("title_ticketFilters")]
        [Association(OnTargetRemove = OnRemoveAction.Clear)]
        public EntitySet<TicketFilter> TicketFilters { get; set; }

        /// <summary>
        /// Шаблон сообщения для СМС – сервиса
        /// </summary>
        [Field]
        [Title("title_smsTemplate")]
        public MessageTemplate SmsTemplate { get; set; }

        /// <summary>
        /// Шаблон сообщения для Email – сервиса
        /// </summary>
        [Field]
        [Title("title_emailTemplate")]
        public MessageTemplate EmailTemplate { get; set; }

        /// <summary>
        /// Шаблон сообщения для TOP-сервиса
        /// </summary>
        [Field]
        [Title("title_webTemplate")]
        public MessageTemplate WebNotificationTemplate { get; set; }

        /// <summary>
        /// Шаблон сообщения для Telegram – сервиса
        /// </summary>
        [Field]
        [Title("title_telegramTemplate")]
        public MessageTemplate TelegramTemplate { get; set; }

        /// <summary>
        /// Шаблон сообщения для Yandex – сервиса
        /// </summary>
        [Field]
        [Title("title_yandexTemplate")]
        public MessageTemplate YandexTemplate { get; set; }
        
        /// <summary>
        /// Список пользователей, на которых установлено данное уведомление
        /// </summary>
        [Field]
        [Title("title_users")]
        [Association(OnTargetRemove = OnRemoveAction.Clear)]
        public EntitySet<DorsanexUser> Users { get; set; }

        /// <summary>
        /// Состояние заявки, при котором будут отправлены уведомления
        /// </summary>
        [Field]
        [Title("title_notifyOnTicketStage")]
        public TicketStageType? TicketStage { get; set; }

        /// <inheritdoc/>
        public override string GetDisplayText() => Name;
    }
}
