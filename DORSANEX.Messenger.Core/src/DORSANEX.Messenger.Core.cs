/*
 * Stores outgoing messages, reloads them with their still-queued deliveries, and sends them to
 * recipients. Forwardable recipients go to an upstream API with retries, while Web and Yandex
 * recipients are handled by local transports. Per-recipient outcomes are written back onto
 * delivery records: each loaded recipient's Id is its delivery record's Id, which is what lets
 * StoredMessageProvider's output match SendResultSaver's lookups. Two bot handlers, a Yandex
 * polling loop and a Telegram processor, send a message's attachments to a user who is listed as
 * one of its delivery contacts. The Telegram processor also links a Telegram account after its
 * start token is approved. Database and option access runs through in-scope executors, so each
 * call gets its own scoped services.
 */
namespace DORSANEX.Messenger.Core
{
    using DORSANEX.Core.DependencyInjection;
    using DORSANEX.Messenger.Client;
    using DORSANEX.Messenger.Client.Models;
    using DORSANEX.Messenger.Common;
    using DORSANEX.Messenger.Core.Queue;
    using DORSANEX.Messenger.Core.Storage;
    using System.Threading.Tasks;

    /// <summary>
    /// Dispatches by persisting the message and putting the saved message on a queue, so sending
    /// happens later, outside this call.
    /// </summary>
    public class QueueMessageDispatcher : IMessageDispatcher
    {
        private readonly IInScopeExecutor<MessageSaver> executor;
        private readonly IMessageQueue messageQueue;

        /// <summary>
        /// The saver runs inside a scope from the executor and returns both the result reported to
        /// the caller and the saved message that is queued. The returned result therefore reflects
        /// the save step, not any delivery outcome.
        /// </summary>
        public Task<SendMessageResult> DispatchAsync(MessageWithAttachments msg)
        {
            var (sendMessageResult, message) = executor.ExecuteRead(messageSaver =>
            {
                return messageSaver.Save(msg);
            });

            // The saved message from the scope is what gets queued, rather than the incoming msg,
            // so the queue sees the form produced by the save.
            messageQueue.EnqueueAsync(message);

            // The task is already complete when returned, because the save above ran
            // synchronously.
            return Task.FromResult(sendMessageResult);
        }

        public QueueMessageDispatcher(IInScopeExecutor<MessageSaver> executor, IMessageQueue messageQueue)
        {
            this.executor = executor;
            this.messageQueue = messageQueue;
        }
    }
}

namespace DORSANEX.Messenger.Core
{
    using DORSANEX.Core.DO.Context;
    using DORSANEX.Core.DO.Repository;
    using DORSANEX.Core.Services;
    using DORSANEX.Messenger.Client.Models;
    using DORSANEX.Messenger.Dto;
    using System.Linq;
    using System.Transactions;

    /// <summary>
    /// Copies transmission outcomes onto the stored delivery records, one record per delivery
    /// result.
    /// </summary>
    public class SendResultSaver
    {
        private readonly IRepositoryBase<MessageDelivery, MessageDelivery> repository;
        private readonly IDateTimeOffsetProvider dateTimeOffsetProvider;

        /// <summary>
        /// Each result's Recipient.Id is used as the delivery key. This matches
        /// StoredMessageProvider, which sets Recipient.Id to the delivery's own Id. Results whose
        /// delivery is not found are skipped without error, and an empty DeliveryResults list
        /// changes nothing.
        /// </summary>
        public void SaveResult(SendMessageResult sendMessageResult)
        {
            foreach (var result in sendMessageResult.DeliveryResults)
            {
                if (repository.TryGet(result.Recipient.Id, out var delivery))
                {
                    delivery.DeliveryStatus = result.DeliveryStatus;
                    delivery.DeliveryError = result.Error;
                    // The recorded time is when the result is saved, not when the send happened.
                    delivery.DeliveryTime = dateTimeOffsetProvider.Now;
                    // SendDuration arrives in milliseconds; for example, 1500 becomes a TimeSpan
                    // of 1.5 seconds.
                    delivery.SendDuration = TimeSpan.FromMilliseconds(result.SendDuration);

                    repository.Update(delivery);
                }
            }
        }

        public SendResultSaver(IRepositoryBase<MessageDelivery, MessageDelivery> repository, IDateTimeOffsetProvider dateTimeOffsetProvider)
        {
            this.repository = repository;
            this.dateTimeOffsetProvider = dateTimeOffsetProvider;
        }
    }
}

namespace DORSANEX.Messenger.Core
{
    using DORSANEX.Core.DO.Context;
    using DORSANEX.Core.DO.Repository;
    using DORSANEX.Messenger.Client.Models;
    using DORSANEX.Messenger.Dto;
    using System.Linq;
    using System.Threading.Tasks;
    using Message = DORSANEX.Messenger.Dto.Message;

    /// <summary>
    /// Rebuilds a sendable message from stored rows: the message itself, its deliveries and its
    /// attachments.
    /// </summary>
    public class StoredMessageProvider
    {
        private readonly IReadRepository<Message> messageRepository;
        private readonly IReadRepository<MessageDelivery> messageDeliveryRepository;
        private readonly IReadRepository<MessageAttachment> messageAttachementRepository;

        /// <summary>
        /// Only deliveries still in Queued state become recipients, so deliveries already marked
        /// delivered or failed are left out when a message is reloaded. All of the message's
        /// attachments are included whatever the delivery states are. If none are queued,
        /// Recipients is an empty array.
        /// </summary>
        public MessageWithAttachments GetQueuedDeliveriesForMessage(long messageId)
        {
            var msg = this.messageRepository.Get(messageId);
            
            var deliveries = this.messageDeliveryRepository.Get()
                .Where(x => x.MessageId == messageId)
                .Where(x => x.DeliveryStatus == DeliveryStatus.Queued)
                .ToArray();

            var attachments = this.messageAttachementRepository.Get()
                .Where(x => x.MessageId == messageId)
                .ToArray();

            return new MessageWithAttachments {
                Message = new Client.Models.Message {
                    Id = msg.Id,
                    Subject = msg.Subject,
                    Body = msg.Body,
                    Recipients = deliveries
                        .Select(x => new Recipient {
                            Id = x.Id,
                            UserId = x.UserId,
                            Contact = x.Contact,
                            Transport = x.Transport
                        })
                        .ToArray(),
                    Metadata = msg.Metadata
                },
                Attachments = attachments
                    .Select(x => new Client.Models.Attachment {
                        FileName = x.FileName,
                        MediaType = x.MediaType,
                        Data = x.Data
                    })
                    .ToArray()
            };
        }

        public StoredMessageProvider(IReadRepository<Message> messageRepository, IReadRepository<MessageDelivery> messageDeliveryRepository, IReadRepository<MessageAttachment> messageAttachementRepository)
        {
            this.messageRepository = messageRepository;
            this.messageDeliveryRepository = messageDeliveryRepository;
            this.messageAttachementRepository = messageAttachementRepository;
        }
    }
}

namespace DORSANEX.Messenger.Core
{
    using DORSANEX.Core.DependencyInjection;
    using DORSANEX.Core.DO.Context;
    using DORSANEX.Messenger.Client;
    using DORSANEX.Messenger.Client.Models;
    using DORSANEX.Messenger.Common;
    using DORSANEX.Messenger.Core.ApiClients;
    using Polly;
    using Polly.Retry;
    using System.Diagnostics;

    /// <summary>
    /// Splits recipients by transport: Web and Yandex recipients are sent locally one by one, and
    /// all others are forwarded together in a single upstream call.
    /// </summary>
    public class ForwardMessageTransmitter : IMessageTransmitter
    {
        private readonly UpstreamApi upstreamApi;
        private readonly WebNotificationTransport webNotificationTransport;
        private readonly YandexTransport yandexTransport;
        /// <summary>
        /// The count of retries after the first upstream attempt, so up to seven calls in total.
        /// </summary>
        private const int UpstreamSendRetryCount = 6;
        private readonly AsyncRetryPolicy asyncRetryPolicy;

        /// <summary>
        /// Local notifications are sent first and forwarding second; both steps are awaited in
        /// turn, not run in parallel.
        /// </summary>
        public async Task<SendMessageResult> TransmitAsync(MessageWithAttachments message)
        {
            var webNotificationResult = await SendNonForwardableNotificationsAsync(message);
            var upstreamResult = await ForwardAsync(message);
                
            // Upstream results come first in the combined array, followed by the local transport
            // results.
            return new SendMessageResult
            {
                DeliveryResults = upstreamResult.DeliveryResults.Concat(webNotificationResult.DeliveryResults).ToArray()
            };
        }

        private async Task<SendMessageResult> ForwardAsync(MessageWithAttachments message)
        {
            // This is the complement of the filter in SendNonForwardableNotificationsAsync, so
            // each recipient is handled by exactly one of the two paths.
            var forwardableRecipients = message.Message.Recipients
                .Where(x => x.Transport != MessageTransportType.Web)
                .Where(x => x.Transport != MessageTransportType.Yandex)
                .ToArray();

            // With nothing to forward, no upstream call is made and an empty result is returned.
            if (!forwardableRecipients.Any())
            {
                return new SendMessageResult
                {
                    DeliveryResults = new DeliveryResult[] { }
                };
            }

            // Only Id, Body, Subject, the filtered recipients and the attachments are copied into
            // the forwarded message.
            var messageToForward = new MessageWithAttachments
            {
                Message = new Message
                {
                    Id = message.Message.Id,
                    Body = message.Message.Body,
                    Subject = message.Message.Subject,
                    Recipients = forwardableRecipients
                },
                Attachments = message.Attachments
            };

            // Started before the retry policy runs, so a failure's elapsed time includes every
            // attempt and every backoff wait.
            var sw = Stopwatch.StartNew();

            try
            {
                // The policy retries on any exception; only after the last retry fails does the
                // exception reach the catch below.
                return await asyncRetryPolicy.ExecuteAsync(() => upstreamApi.SendAsync(messageToForward));
            }
            catch (Exception e)
            {
                // Once retries are used up, every forwardable recipient gets a failure carrying
                // the same final exception and elapsed time.
                return new SendMessageResult
                {
                    DeliveryResults = forwardableRecipients
                        .Select(x => DeliveryResult.Fail(x, e, sw.Elapsed))
                        .ToArray()
                };
            }
        }

        /// <summary>
        /// Each recipient is sent on its own, so one recipient's exception becomes that recipient's
        /// failure result and the loop goes on to the next.
        /// </summary>
        private async Task<SendMessageResult> SendNonForwardableNotificationsAsync(MessageWithAttachments message)
        {
            var nonForwardableRecipients = message.Message.Recipients
                .Where(x =>
                    x.Transport is MessageTransportType.Web or MessageTransportType.Yandex)
                .ToArray();

            var webDeliveries = new List<DeliveryResult>();
            var sw = new Stopwatch();

            foreach (var recipient in nonForwardableRecipients)
            {
                sw.Start();
                
                try
                {
                    // The default arm cannot be reached given the filter above; if it were, its
                    // exception would be caught and recorded as a failure.
                    var transport = recipient.Transport switch {
                        MessageTransportType.Web => (IMessageTransport) webNotificationTransport,
                        MessageTransportType.Yandex => yandexTransport,
                        
                        _ => throw new Exception($"Unexpected {nameof(recipient.Transport)} value: {recipient.Transport}")
                    };

                    await transport.SendAsync(
                        recipient,
                        message.Message.Subject,
                        message.Message.Body,
                        message.Attachments,
                        message.Message.Metadata,
                        message.Message.Id);

                    // Successful local sends are marked Delivered straight away.
                    webDeliveries.Add(DeliveryResult.Ok(recipient, DeliveryStatus.Delivered, sw.Elapsed));
                }
                catch (Exception e)
                {
                    webDeliveries.Add(DeliveryResult.Fail(recipient, e, sw.Elapsed));
                }
                finally
                {
                    sw.Stop();
                }
            }
            
            return new SendMessageResult {
                DeliveryResults = webDeliveries.ToArray()
            };
        }

        /// <summary>
        /// Single-recipient sends are not offered by this transmitter; every call throws.
        /// </summary>
        public Task<DeliveryResult> TransmitOneAsync(Recipient recipient, Message msg, Attachment[] attachments)
        {
            throw new NotSupportedException();
        }

        public ForwardMessageTransmitter(UpstreamApi upstreamApi, WebNotificationTransport webNotificationTransport, YandexTransport yandexTransport)
        {
            this.upstreamApi = upstreamApi;
            this.webNotificationTransport = webNotificationTransport;
            this.yandexTransport = yandexTransport;

            // Backoff grows as 2 to the power of the attempt number in seconds: 2, 4, 8, 16, 32
            // and 64 seconds, a total of 126 seconds of waiting before the final failure.
            this.asyncRetryPolicy = Policy.Handle<Exception>()
                .WaitAndRetryAsync(UpstreamSendRetryCount, retryAttempt => TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)));
        }
    }
}

namespace DORSANEX.Messenger.Core
{
    using DORSANEX.Core.DependencyInjection;
    using DORSANEX.Core.DO.Repository;
    using DORSANEX.Core.Services;
    using DORSANEX.Messenger.Client.Models;
    using DORSANEX.Messenger.Common;
    using DORSANEX.Messenger.Dto;

    /// <summary>
    /// Delivers a message by writing a notification row for the recipient's user; nothing is pushed
    /// out from here.
    /// </summary>
    public class WebNotificationTransport : IMessageTransport
    {
        private readonly IInScopeExecutor<IRepositoryBase<WebNotification, WebNotification>> scopeExecutor;
        private readonly IDateTimeOffsetProvider dateTimeOffsetProvider;

        /// <summary>
        /// Only body, metadata and recipient.UserId are stored. Subject, attachments, messageId and
        /// the token are not used. The notification starts unviewed, and the write completes before
        /// the already-finished task is returned.
        /// </summary>
        public Task SendAsync(Recipient recipient, string subject, string body, Attachment[] attachments,
            string metadata, long messageId, CancellationToken cancellationToken = default)
        {
            // The repository comes from a fresh scope, so each notification is added through its
            // own scoped repository.
            scopeExecutor.Execute(x =>
            {
                var notification = new WebNotification
                {
                    Body = body,
                    CreateTime = dateTimeOffsetProvider.Now,
                    UserId = recipient.UserId,
                    Metadata = metadata,
                    Viewed = false
                };
                
                x.Add(notification);
            });
            
            return Task.CompletedTask;
        }

        public WebNotificationTransport(IInScopeExecutor<IRepositoryBase<WebNotification, WebNotification>> scopeExecutor, IDateTimeOffsetProvider dateTimeOffsetProvider)
        {
            this.scopeExecutor = scopeExecutor;
            this.dateTimeOffsetProvider = dateTimeOffsetProvider;
        }
    }
}

namespace DORSANEX.Messenger.Core.YandexWorker
{
    using DORSANEX.Core.DependencyInjection;
    using DORSANEX.Core.DO.Context;
    using DORSANEX.Messenger.Common;
    using DORSANEX.Messenger.Domain;
    using Microsoft.Extensions.Logging;
    using Microsoft.IO;
    using Yandex.Messenger.Transport.Clients;
    using Yandex.Messenger.Transport.Models.Messenger;
    using SendFileRequest = Yandex.Messenger.Transport.Models.Messenger.SendFileRequest;

    /// <summary>
    /// Polls the Yandex bot API for button presses and replies with a message's attachments when
    /// the pressing user is one of its delivery contacts.
    /// </summary>
    public sealed class YandexListener
    {
        /// <summary>
        /// One pool is shared by all instances, so stream buffers are reused across attachments.
        /// </summary>
        private static readonly RecyclableMemoryStreamManager StreamManager = new();

        private readonly IInScopeExecutor<IDatabaseContext> dbContextExecutor;

        private readonly YandexBotClientFactory clientFactory;
        // Made on each use, so the bot options set at run time (the token) reach them.
        private YandexBotClient SendClient => this.clientFactory.CreateSendClient();
        private YandexBotClient PoolingClient => this.clientFactory.CreatePollingClient();
        private readonly ILogger<YandexListener> logger;

        /// <summary>
        /// Set by StartReceiving and cancelled by StopReceiving; it stays null until receiving has
        /// started.
        /// </summary>
        private CancellationTokenSource? listeningCt;

        /// <summary>
        /// An update is handled only if it has a sender login and a bot request payload that is a
        /// JSON object with an integer messageId. Anything else is dropped silently, with no reply.
        /// </summary>
        private async Task ProcessUpdateAsync(Update update, CancellationToken cancellationToken)
        {
            if (string.IsNullOrWhiteSpace(update.From.Login))
            {
                return;
            }

            long messageId;
            // The empty then-branch is intended: the pattern exists only to bind messageId, and
            // the else branch returns on any mismatch.
            if (update.BotRequest?.ServerAction?.Payload is {ValueKind: var kind} payload &&
                kind == System.Text.Json.JsonValueKind.Object &&
                payload.TryGetProperty("messageId", out var messageIdProperty) &&
                messageIdProperty.ValueKind == System.Text.Json.JsonValueKind.Number &&
                messageIdProperty.TryGetInt64(out messageId))
            {
            }
            else
            {
                return;
            }

            await this.dbContextExecutor.ExecuteAsync(async dbContext =>
            {
                // Access is granted when a delivery of this message lists the sender's login as
                // its contact; the delivery's state is not checked.
                var messageDelivery = dbContext.Session.Query.All<MessageDelivery>()
                    .FirstOrDefault(delivery => delivery.Message.Id == messageId &&
                                                delivery.Contact == update.From.Login);

                if (messageDelivery is null)
                {
                    // The reply says the user is not among the recipients of this attachment.
                    await this.SendClient.SendTextAsync(new SendTextRequest()
                    {
                        Login = update.From.Login,
                        Text = "Вы не обнаружены в числе получателей данного вложения"
                    }, cancellationToken);

                    return;
                }

                var attachments = dbContext.Session.Query.All<MessageAttachment>()
                    .Where(attachment => attachment.Message.Id == messageId).ToArray();
                // The reply says no attachments were found.
                if (attachments.Length == 0)
                {
                    await this.SendClient.SendTextAsync(new SendTextRequest()
                    {
                        Login = update.From.Login,
                        Text = "Вложения не найдены"
                    }, cancellationToken);
                    return;
                }

                foreach (var attachment in attachments)
                {
                    // Each file is sent in its own try block, so one failed file is logged and the
                    // rest are still sent.
                    try
                    {
                        await using MemoryStream contentStream = StreamManager.GetStream(attachment.Data);

                        await this.SendClient.SendFileAsync(
                            new SendFileRequest()
                            {
                                Login = update.From.Login,
                                FileName = attachment.FileName,
                                ContentType = attachment.MediaType,
                                Content = contentStream
                            }, cancellationToken);
                    }
                    catch (Exception ex)
                    {
                        this.logger.LogError(ex, string.Empty, Array.Empty<object>());
                    }
                }
            });
        }

        /// <summary>
        /// Runs until cancelled. Webhooks are removed first, since polling is the only way updates
        /// are received here; a failure to remove them is logged and polling goes ahead anyway.
        /// </summary>
        private async Task PoolingLoopAsync(CancellationToken cancellationToken)
        {
            try
            {
                await this.PoolingClient.DeleteAllHooksAsync(cancellationToken);
            }
            catch (Exception e)
            {
                this.logger.LogError(e, "Failed to ensure all YandexBot hooks are deleted");
            }

            // Holds the highest update id already seen; each request asks for ids after it.
            long offset = 0;

            while (!cancellationToken.IsCancellationRequested)
            {
                GetUpdatesResponse result;

                try
                {
                    // Each round waits 5 seconds before fetching up to 10 updates. On cancellation
                    // this delay throws inside the try, and the exception is logged like any fetch
                    // error.
                    await Task.Delay(5000, cancellationToken);

                    result = await this.PoolingClient.GetUpdatesAsync(new GetUpdatesRequest
                    {
                        Limit = 10,
                        Offset = offset + 1
                    }, cancellationToken);
                }
                catch (Exception e)
                {
                    this.logger.LogError(e, string.Empty, Array.Empty<object>());
                    // A failed fetch is turned into a not-Ok response, so failed and rejected
                    // fetches take the same path below.
                    result = new GetUpdatesResponse
                    {
                        Ok = false
                    };
                }

                if (!result.Ok)
                {
                    // An extra one-second pause follows a failure. If the token was cancelled,
                    // this delay throws outside any catch, which ends the loop's task.
                    await Task.Delay(1000, cancellationToken);
                    continue;
                }

                foreach (var update in result.Updates)
                {
                    // Moves forward even if processing fails, so a failing update is not fetched
                    // again. For example, updates 41 and 42 leave offset at 42, and the next
                    // request asks from 43.
                    offset = Math.Max(offset, update.UpdateId);

                    // Errors are caught per update so that one bad update does not stop the loop.
                    try
                    {
                        await this.ProcessUpdateAsync(update, cancellationToken);
                    }
                    catch (Exception e)
                    {
                        this.logger.LogError(e, string.Empty, Array.Empty<object>());
                    }
                }
            }
        }

        /// <summary>
        /// Starts the loop on the thread pool without awaiting it, so the caller returns at once;
        /// errors that escape the loop are not seen here.
        /// </summary>
        public void StartReceiving()
        {
            this.listeningCt = new CancellationTokenSource();

            _ = Task.Run(() => this.PoolingLoopAsync(this.listeningCt.Token), this.listeningCt.Token);
        }

        /// <summary>
        /// Only signals cancellation and does not wait for the loop to finish. Before any start it
        /// does nothing.
        /// </summary>
        public void StopReceiving()
        {
            try
            {
                this.listeningCt?.Cancel();
            }
            catch (Exception e)
            {
                this.logger.LogError(e, string.Empty, Array.Empty<object>());
            }
        }

        public YandexListener(
            IInScopeExecutor<IDatabaseContext> dbContextExecutor,
            YandexBotClientFactory clientFactory,
            ILogger<YandexListener> logger)
        {
            this.dbContextExecutor = dbContextExecutor;
            this.clientFactory = clientFactory;
            this.logger = logger;
        }
    }
}

namespace DORSANEX.Messenger.Core.TelegramWorker
{
    using DORSANEX.Core.DependencyInjection;
    using DORSANEX.Core.DO.Context;
    using DORSANEX.Messenger.Core.ApiClients;
    using DORSANEX.Messenger.Core.Infrastructure;
    using DORSANEX.Messenger.Core.Options;
    using DORSANEX.Messenger.Domain;
    using Microsoft.Extensions.Logging;
    using Microsoft.Extensions.Options;
    using Microsoft.IO;
    using System.Threading;
    using Telegram.Bot;
    using Telegram.Bot.Types;
    using Telegram.Bot.Types.InputFiles;
    using Message = Telegram.Bot.Types.Message;

    /// <summary>
    /// Handles incoming Telegram traffic: a start command that links the sender's Telegram account,
    /// and button callbacks that request a message's attachments.
    /// </summary>
    public class IncomingMessageProcessor
    {
        private readonly ITelegramBotClient telegramBotClient;
        private readonly HostApi hostApi;
        private readonly TelegramBinderFactory telegramBinderFactory;
        private readonly IInScopeExecutor<IDatabaseContext> dbContextExecutor;
        private readonly IInScopeExecutor<IOptionsSnapshot<RunDORSANEXMessengerOptions>> optionsExecutor;
        private readonly ILogger<IncomingMessageProcessor> logger;

        /// <summary>
        /// Text without a leading start command is ignored. Any error is logged and answered with a
        /// generic "an error occurred, try again" reply in the same chat.
        /// </summary>
        public async Task ProcessAsync(Telegram.Bot.Types.Message message)
        {
            try
            {
                if (message == null || message.Text == null)
                {
                    return;
                }

                if (message.Text.StartsWith("/start"))
                {
                    // The rest of the command, trimmed, is the token; for example "/start abc123"
                    // gives "abc123". A bare "/start" yields an empty token.
                    var token = message.Text.Substring("/start".Length).Trim();
                    if (await hostApi.ApproveTokenAsync(token, message.From.Id, default))
                    {
                        // The option is read from a snapshot in its own scope at the moment of the
                        // call, so a changed setting takes effect on the next command. Its value
                        // picks which binder records the binding.
                        var useRunDorsanex = this.optionsExecutor.ExecuteRead((snapshot) => snapshot.Value.UseRunDORSANEXMessenger);
                        await telegramBinderFactory.Get(useRunDorsanex).AddBindingAsync(message.From.Id, default);
                        await telegramBotClient.SendTextMessageAsync(
                            message.Chat,
                            "Ваша учетная запись Telegram добавлена в контакты вашей учетной записи DORSANEX");
                    }
                    else
                    {
                        await telegramBotClient.SendTextMessageAsync(
                            message.Chat,
                            "Ссылка устарела, попробуйте еще раз.");
                    }
                }
            }
            catch (Exception e)
            {
                this.logger.LogError(e, "Error processing telegram message.");

                // The chat is known here, because a null message or null text returns before
                // anything can throw.
                await telegramBotClient.SendTextMessageAsync(message.Chat, "Произошла ошибка, попробуйте еще раз.");
            }
        }

        /// <summary>
        /// The callback data must be a message id. Non-numeric data is ignored and the callback is
        /// not answered.
        /// </summary>
        public async Task ProcessAsync(CallbackQuery callbackQuery)
        {
            if (long.TryParse(callbackQuery.Data, out var messageId))
            {
                await dbContextExecutor.ExecuteAsync(async dbContext =>
                {
                    // Delivery contacts for Telegram are matched against the chat id as text, so
                    // the chat must be the one the message was delivered to.
                    var chatId = callbackQuery.Message!.Chat.Id.ToString();
                    var isRecipient = dbContext.Session.Query.All<MessageDelivery>()
                        .Any(x => x.Message.Id == messageId && x.Contact == chatId);
                    var attachments = dbContext.Session.Query.All<MessageAttachment>()
                        .Where(x => x.Message.Id == messageId).ToArray();
                    // The three outcomes are: not a recipient, recipient with files, and recipient
                    // with no files. Each outcome sends the user a reply.
                    if (!isRecipient)
                    {
                        await telegramBotClient.SendTextMessageAsync(
                            callbackQuery.Message!.Chat,
                            "Вы не обнаружены в числе получателей данного вложения");
                    }
                    else if (attachments.Length > 0)
                    {
                        foreach (var attachment in attachments)
                        {
                            // Each document is sent from a stream over the stored bytes, using the
                            // stored file name.
                            var file = new InputOnlineFile(new MemoryStream(attachment.Data), attachment.FileName);
                            await telegramBotClient.SendDocumentAsync(
                                callbackQuery.Message!.Chat,
                                file);
                        }
                    }
                    else
                    {
                        await telegramBotClient.SendTextMessageAsync(
                            callbackQuery.Message!.Chat,
                            "Вложения не найдены");
                    }

                    // Answering the callback runs after every outcome, which clears the pending
                    // state on the pressed button.
                    await telegramBotClient.AnswerCallbackQueryAsync(callbackQuery.Id);
                });
            }
        }

        public IncomingMessageProcessor(
            ITelegramBotClient telegramBotClient,
            HostApi hostApi,
            TelegramBinderFactory telegramBinderFactory,
            IInScopeExecutor<IDatabaseContext> dbContextExecutor,
            IInScopeExecutor<IOptionsSnapshot<RunDORSANEXMessengerOptions>> optionsExecutor,
            ILogger<IncomingMessageProcessor> logger)
        {
            this.telegramBotClient = telegramBotClient;
            this.hostApi = hostApi;
            this.telegramBinderFactory = telegramBinderFactory;
            this.dbContextExecutor = dbContextExecutor;
            this.optionsExecutor = optionsExecutor;
            this.logger = logger;
        }
    }
}
