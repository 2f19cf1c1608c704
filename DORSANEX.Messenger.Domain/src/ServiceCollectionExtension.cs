/*
 * Registers the messenger domain's five entities with the service collection in one chained call,
 * each pairing the domain type with its DTO, factory and mapper.
 */
using DORSANEX.Core.DO.Repository;
using DORSANEX.Messenger.Dto;
using Microsoft.Extensions.DependencyInjection;

namespace DORSANEX.Messenger.Domain;

public static class ServiceCollectionExtension
{
    /// <summary>
    /// Returns whatever the last AddEntity call returns, so callers can keep chaining. Each entity
    /// passes its DTO type twice, and the global:: prefix keeps the DTO distinct from the domain
    /// type of the same name.
    /// </summary>
    public static IServiceCollection AddMessengerDomain(this IServiceCollection services)
    {
        return services.AddEntity<MessageAttachment, global::DORSANEX.Messenger.Dto.MessageAttachment,
                   global::DORSANEX.Messenger.Dto.MessageAttachment, MessageAttachmentFactory, MessageAttachmentMapper>()
               .AddEntity<MessageDelivery, global::DORSANEX.Messenger.Dto.MessageDelivery,
                   global::DORSANEX.Messenger.Dto.MessageDelivery, MessageDeliveryFactory, MessageDeliveryMapper>()
               .AddEntity<Message, global::DORSANEX.Messenger.Dto.Message, global::DORSANEX.Messenger.Dto.Message,
                   MessageFactory, MessageMapper>()
               .AddEntity<MessengerInstance, global::DORSANEX.Messenger.Dto.MessengerInstance,
                   global::DORSANEX.Messenger.Dto.MessengerInstance, MessengerInstanceFactory, MessengerInstanceMapper>()
               .AddEntity<WebNotification, global::DORSANEX.Messenger.Dto.WebNotification, global::DORSANEX.Messenger.Dto.WebNotification,
                   WebNotificationFactory, WebNotificationMapper>();
    }
}
