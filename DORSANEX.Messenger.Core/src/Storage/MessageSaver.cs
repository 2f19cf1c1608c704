/*
 * Persists an outgoing message with its attachments and one delivery record per recipient, then
 * reports each recipient as queued. Save writes the message first so its generated id can link
 * attachments and deliveries. One clock reading stamps both creation and queue times. The caller's
 * recipient objects are changed to carry their delivery ids before the results are built.
 */
using System.Linq;
using DORSANEX.Core.DO;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Messenger.Client.Models;
using DORSANEX.Messenger.Dto;
using Lanlafen.Core;
using Attachment = DORSANEX.Messenger.Client.Models.Attachment;
using Message = DORSANEX.Messenger.Dto.Message;
using DORSANEX.Core.Services;

namespace DORSANEX.Messenger.Core.Storage;

public class MessageSaver
{
    private readonly IRepositoryBase<Message, Message> messageRepository;
    private readonly IRepositoryBase<MessageDelivery, MessageDelivery> messageDeliveryRepository;
    private readonly IRepositoryBase<MessageAttachment, MessageAttachment> messageAttachmentRepository;
    private readonly IDateTimeOffsetProvider dateTimeOffsetProvider;

    public MessageSaver(IRepositoryBase<Message, Message> messageRepository, IRepositoryBase<MessageDelivery, MessageDelivery> messageDeliveryRepository, IRepositoryBase<MessageAttachment, MessageAttachment> messageAttachmentRepository, IDateTimeOffsetProvider dateTimeOffsetProvider)
    {
        this.messageRepository = messageRepository;
        this.messageDeliveryRepository = messageDeliveryRepository;
        this.messageAttachmentRepository = messageAttachmentRepository;
        this.dateTimeOffsetProvider = dateTimeOffsetProvider;
    }

    public (SendMessageResult, Message) Save(MessageWithAttachments msg)
    {
        // Read once, so the message CreateTime and every delivery QueuedTime are identical.
        var currentTime = dateTimeOffsetProvider.Now;
        var addedMessage = messageRepository.Add(new Message
        {
            Subject = msg.Message.Subject,
            Body = msg.Message.Body,
            Source = msg.Message.Source,
            Metadata = msg.Message.Metadata,
            CreateTime = currentTime,
        });
        // Each attachment is stored with the new message id. An empty attachment list adds
        // nothing.
        msg.Attachments.Select(x =>
        {
            return new MessageAttachment
            {
                MessageId = addedMessage.Id,
                Data = x.Data,
                FileName = x.FileName,
                MediaType = x.MediaType,
            };
        }).ForEach(x =>
        {
            messageAttachmentRepository.Add(x);
        });
        // The first Select adds one Queued delivery per recipient. ToArray forces these inserts to
        // run exactly once, before the second projection.
        var result = msg.Message.Recipients
            .Select(x =>
            {
                return new
                {
                        Recipient = x,
                        Delivery = messageDeliveryRepository.Add(new MessageDelivery
                        {
                            MessageId = addedMessage.Id,
                            UserId = x.UserId,
                            Contact = x.Contact,
                            Transport = x.Transport,
                            DeliveryStatus = DeliveryStatus.Queued,
                            QueuedTime = currentTime,
                        })
                };
            }).ToArray().Select(x =>
            {
                // Writes the delivery id into the caller's recipient object, so both the input
                // message and the returned results carry it.
                x.Recipient.Id = x.Delivery.Id;
                return DeliveryResult.Queued(x.Recipient);
            });
        // For example, two recipients yield two Queued results whose recipient ids are the two new
        // delivery ids.
        return (new SendMessageResult { DeliveryResults = result.ToArray() }, addedMessage);
    }
    
}
