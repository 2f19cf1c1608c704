using System.Collections.Generic;
using System.Linq;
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
            {MessageTransportType.Sms, ContactType.Phone},
            {MessageTransportType.Web, ContactType.Chat},
            {MessageTransportType.Telegram, ContactType.Telegram},
        };

        /// <summary>
        /// One recipient per contact of the transport's contact type that the users have filled in;
        /// a transport with no contact type gives none.
        /// </summary>
        public IEnumerable<Recipient> BuildRecipientList(MessageTransportType transport, IEnumerable<User> users)
        {
            if (!contactTypes.TryGetValue(transport, out var contactType)) {
                return Enumerable.Empty<Recipient>();
            }

            var userIds = users.Select(x => x.Id).ToArray();
            return Lanlafen.Orm.Query.All<Contact>()
                .Where(c => userIds.Contains(c.User.Id) && c.Type == contactType && c.Value != null)
                .ToArray()
                .Select(c => new Recipient { Transport = transport, UserId = c.User.Id, Contact = c.Value });
        }
    }
}
