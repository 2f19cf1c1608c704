/*
 * Registers the messenger entity sets and their custom OData operations on the shared convention
 * builder, so the model exposes messages, deliveries, attachments, web notifications and messenger
 * instances, plus operations bound to attachments, notifications and instances.
 */
using DORSANEX.Core.Odata.ModelFactory;
using DORSANEX.Messenger.Dto;
using Microsoft.AspNet.OData.Builder;
using Microsoft.AspNetCore.Mvc;

namespace DORSANEX.Messenger.Api.Odata
{
    public class OdataModelBuilder : IOdataModelBuilder
    {
        public void Build(ODataConventionModelBuilder builder)
        {
            builder.EntitySet<Message>("Message");

            builder.EntitySet<MessageDelivery>("MessageDelivery");

            // File is bound to a single attachment entity, so it is called per key rather than on
            // the whole set.
            builder.EntitySet<MessageAttachment>("MessageAttachment").EntityType
                .Function("File")
                .Returns<FileContentResult>();
            
            var notificationEntityType = builder.EntitySet<WebNotification>("WebNotification").EntityType;
            
            // Bound to the notification collection; callers pass the ids to mark in a "keys" array
            // of longs.
            notificationEntityType.Collection.Action("MarkAsRead")
                .CollectionParameter<long>("keys");

            notificationEntityType.Collection.Action("DeleteAll");

            builder.EntitySet<MessengerInstance>("MessengerInstance");

            var instanceEntityType = builder.EntitySet<MessengerInstance>("MessengerInstance");
            instanceEntityType.EntityType.Collection.Function("GetRegistration")
                .Returns<MessengerInstanceRegistration>();
        }
    }
}
