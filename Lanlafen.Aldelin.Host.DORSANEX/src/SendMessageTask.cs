/*
 * Runs a single message send as a task: ExecuteAsync hands the stored message to the messenger
 * client, keeps the returned result, and then calls the optional web callback when any delivery
 * went to a Web recipient.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DORSANEX.Messenger.Client.Models;
using DORSANEX.Messenger.Client.Services;
using Lanlafen.Aldelin.Host.Base.TaskRunner;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Задача по отправке сообщения
    /// </summary>
    public class SendMessageTask : TaskBase
    {
        private readonly MessageWithAttachments message;
        private readonly MessengerClient restMessageSender;

        /// <summary>
        /// May be null, in which case ExecuteAsync skips it.
        /// </summary>
        private readonly Action webMessageSentNotify;
        /// <summary>
        /// Stays null until ExecuteAsync has awaited the send.
        /// </summary>
        public SendMessageResult Result { get; private set; }

        /// <summary>
        /// Fires the web notification only when some delivery result has a Web recipient, whatever
        /// its outcome.
        /// </summary>
        public override async Task ExecuteAsync()
        {
            Result = await restMessageSender.SendAsync(message);
            if (Result.DeliveryResults.Any(x => x.Recipient.Transport == MessageTransportType.Web)) {
                webMessageSentNotify?.Invoke();
            }
        }

        /// <summary>
        /// Only the status callback reaches the base task; its other two arguments are null.
        /// </summary>
        public SendMessageTask(
            MessageWithAttachments message,
            MessengerClient restMessageSender,
            Action<TaskBase> onStatusChanged,
            Action webMessageSentNotify)
            : base(onStatusChanged, null, null)
        {
            this.message = message;
            this.restMessageSender = restMessageSender;
            this.webMessageSentNotify = webMessageSentNotify;
        }
    }
}
