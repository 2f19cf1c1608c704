using System.Collections.Generic;
using DORSANEX.Messenger.Client.Models;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Сервис, составляющий список получателей сообщений
    /// </summary>
    public class RecipientListBuilder
    {
        /// <summary>
        /// Maps each transport to the contact type read from users. A transport not listed here has
        /// no entry.
        /// </summary>
        private static readonly Dictionary<MessageTransportType, ContactType> contactTypes = new Dictionary<MessageTransportType, ContactType> {
            {MessageTransportType.Email, ContactType.Email},
            {MessageTransportType.Sms, ContactType.MobilePhone},
            {MessageTransportType.Web, ContactType.WebMessageAddress},
            {MessageTransportType.Telegram, ContactType.TelegramChannelId},
        };
    }
}
