/*
 * Turns one message template into one message for each language group of the given users, with
 * parameters replaced in the subject and body. Users are grouped by lowercased language; for each
 * group the first user's session is impersonated, recipients are built for the transport, and
 * groups without recipients are skipped. The parameter and attachment callbacks run once per kept
 * group, after the impersonation. Results are produced lazily, so nothing runs until the sequence
 * is enumerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DORSANEX.Messenger.Client.Models;
using Newtonsoft.Json;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Фабрика, которая создаёт сообщения
    /// </summary>
    public class NotificationMessageBuilder
    {
        private readonly TextParametersReplacer textParametersReplacer;
        private readonly RecipientListBuilder recipientListBuilder;

        public IEnumerable<MessageWithAttachments> BuildMessages(MessageTransportType transport,
            MessageTemplate template,
            IEnumerable<User> users,
            Func<Dictionary<string, string>> buildParameters,
            Func<IEnumerable<Attachment>> buildAttachments,
            object metadata,
            string source)
        {
            // Serialized once and shared by every message; null metadata stays null.
            var metadataJson = metadata == null ? null : JsonConvert.SerializeObject(metadata);
            // создаём сообщение для каждого языка
            var usersByLanguage = users.GroupBy(x => x.Language.ToLower());
            foreach (var usersGroup in usersByLanguage) {
                var user = usersGroup.First();
                user.Session.Impersonate(new UserInfo(user));

                // Получатели - пользователи с одним и тем же языком
                var recipients = recipientListBuilder.BuildRecipientList(transport, usersGroup).ToArray();
                // A skipped group never invokes the parameter or attachment callbacks.
                if (recipients.Length == 0) {
                    continue;
                }

                // Параметры сообщения, заменяющиеся в его тексте и теме
                var parameters = buildParameters?.Invoke() ?? new Dictionary<string, string>();

                // As with parameters, a null callback here gives an empty result.
                var attachments = buildAttachments?.Invoke().ToArray() ?? Array.Empty<Attachment>();

                // Само сообщение
                var message = new Message {
                    Recipients = recipients,
                    Subject = template.Subject == null
                        ? null
                        : textParametersReplacer.ReplaceParameters(template.Subject, parameters),
                    Body = template.Body == null
                        ? null
                        : textParametersReplacer.ReplaceParameters(template.Body, parameters),
                    Source = source,
                    Metadata = metadataJson,
                };
                yield return new MessageWithAttachments() {
                    Message = message,
                    Attachments = attachments
                };
            }
        }

        public NotificationMessageBuilder(TextParametersReplacer textParametersReplacer,
            RecipientListBuilder recipientListBuilder)
        {
            this.textParametersReplacer = textParametersReplacer;
            this.recipientListBuilder = recipientListBuilder;
        }
    }
}
