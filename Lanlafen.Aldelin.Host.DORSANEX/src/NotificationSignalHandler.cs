using System;
using DORSANEX.Messenger.Client.Models;
using DORSANEX.Adapter.Dto;
using DORSANEX.Core.DO;
using Lanlafen.Orm;
using Lanlafen.Orm.Weaving;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Обработчик сигналов для уведомлений.
    /// </summary>
    [HierarchyRoot]
    [Title("title_signalHandler")]
    [EntityType]
    public class NotificationSignalHandler : DORSANEXDomainObject
    {
        /// <summary>
        /// Имя обработчика.
        /// </summary>
        [Field]
        [Title("title_name")]
        public string Name
        {
            get => GetFieldValue<string>();
            set => SetFieldValue(value);
        }

        /// <summary>
        /// Описание обработчика.
        /// </summary>
        [Field]
        [Title("title_description")]
        public string Description
        {
            get => GetFieldValue<string>();
            set => SetFieldValue(value);
        }

        /// <summary>
        /// Сигнал.
        /// </summary>
        [Field]
        [Title("title_signal")]
        public SignalEntity Signal
        {
            get => GetFieldValue<SignalEntity>();
            // Private setter: the signal is fixed at construction and cannot be reassigned.
            private set => SetFieldValue(value);
        }

        /// <summary>
        /// Множество пользователей для обработчика сигналов.
        /// </summary>
        [Field]
        [Association(OnTargetRemove = OnRemoveAction.Cascade, OnOwnerRemove = OnRemoveAction.Cascade)]
        [Title("title_users")]
        public EntitySet<User> Users
        {
            get => GetFieldValue<EntitySet<User>>();
            private set => SetFieldValue(value);
        }

        /// <summary>
        /// Тип каналом транспорта сообщений.
        /// </summary>
        [Field]
        [Title("title_type")]
        public MessageTransportType TransportType
        {
            get => GetFieldValue<MessageTransportType>();
            set => SetFieldValue(value);
        }

        /// <summary>
        /// Текстовый шаблон сообщения.
        /// </summary>
        [Field]
        public MessageTemplate MessageTemplate
        {
            get => GetFieldValue<MessageTemplate>();
            set => SetFieldValue(value);
        }

        /// <summary>
        /// Множество настроек Excel-отчета для обработчика сигналов.
        /// </summary>
        [Field]
        [Association(OnTargetRemove = OnRemoveAction.Cascade, OnOwnerRemove = OnRemoveAction.Clear)]
        [Title("title_reportSettings")]
        public EntitySet<ExcelNotificationReportSettings> ExcelReportSettings
        {
            get => GetFieldValue<EntitySet<ExcelNotificationReportSettings>>();
            private set => SetFieldValue(value);
        }

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="NotificationSignalHandler"/> определенным способом.
        /// </summary>
        /// <param name="signal">Сигнал.</param>
        /// <exception cref="ArgumentNullException"><paramref name="signal"/> — это <see langword="null"/>.</exception>
        public NotificationSignalHandler(SignalEntity signal)
        {
            // A handler without a signal is rejected at construction, so Signal is never null on a
            // created instance.
            Signal = signal ?? throw new ArgumentNullException(nameof(signal));
        }
    }
}
