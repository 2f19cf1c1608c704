/*
 * Builds notification messages for active users and schedules one send task per message on the
 * task runner. Deleted or deactivated users are dropped first, the rest go to
 * NotificationMessageBuilder, and each message is wrapped in a SendMessageTask with the messenger
 * client, the caller's status callback and the SignalR notifier's Notify. The short overload
 * passes no attachments, status callback or metadata.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DORSANEX.Messenger.Client.Models;
using DORSANEX.Messenger.Client.Services;
using Lanlafen.Core;
using Lanlafen.Aldelin.Host.Base.TaskRunner;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Сервис, создающий сообщения и ставящий задачи по рассылке сообщений в очередь
    /// </summary>
    public class NotificationMessageTaskBuilder
    {
        private readonly TaskRunner taskRunner;
        private readonly NotificationMessageBuilder notificationMessageBuilder;
        private readonly MessengerClient restMessageSender;

        private readonly NotificationMessageSignalRNotifier signalRNotifier;

        public void BuildAndScheduleMessages(MessageTransportType transport,
            MessageTemplate template,
            IEnumerable<Security.User> users,
            Func<Dictionary<string, string>> buildParameters,
            Func<IEnumerable<Attachment>> buildAttachments,
            Action<TaskBase> onStatusChanged,
            object metadata,
            string source)
        {
            // Materialized so that the lazy builder groups a fixed array.
            var validUsers = users.Where(x => !x.Deleted && !x.Deactivated).ToArray();
            // Messages are built only as ForEach walks this lazy sequence, and each one is
            // scheduled as it is produced.
            notificationMessageBuilder.BuildMessages(transport, template, validUsers, buildParameters, buildAttachments, metadata, source)
                .Select(x => new SendMessageTask(x, restMessageSender, onStatusChanged, signalRNotifier.Notify))
                .ForEach(taskRunner.Schedule);
        }

        public void BuildAndScheduleMessages(
            MessageTransportType transport,
            MessageTemplate template,
            IEnumerable<Security.User> users,
            Func<Dictionary<string, string>> buildParameters,
            string source)
        {
            // Passes null for the attachments, the status callback and the metadata.
            BuildAndScheduleMessages(transport, template, users, buildParameters, null, null, null, source);
        }

        public NotificationMessageTaskBuilder(
            TaskRunner taskRunner,
            NotificationMessageBuilder notificationMessageBuilder,
            MessengerClient restMessageSender,
            NotificationMessageSignalRNotifier signalRNotifier)
        {
            this.taskRunner = taskRunner;
            this.notificationMessageBuilder = notificationMessageBuilder;
            this.restMessageSender = restMessageSender;
            this.signalRNotifier = signalRNotifier;
        }
    }
}
