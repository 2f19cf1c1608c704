/*
 * Records one message's delivery to one user's contact over a transport, linked to Message by
 * MessageId; unlike Message, its properties stay settable after creation.
 */
using DORSANEX.Core.Contracts;
using DORSANEX.Messenger.Client.Models;
using System;

namespace DORSANEX.Messenger.Dto
{
    public class MessageDelivery : IIdContainer
    {
        public long Id { get; set; }
        public required long MessageId { get; set; }
        public required long UserId { get; set; }
        public required string Contact { get; set; }
        public required MessageTransportType Transport { get; set; }
        public required DateTimeOffset QueuedTime { get; set; }
        /// <summary>
        /// Stays null until a delivery time is assigned; only QueuedTime is required.
        /// </summary>
        public DateTimeOffset? DeliveryTime { get; set; }
        public TimeSpan SendDuration { get; set; }
        public required DeliveryStatus DeliveryStatus { get; set; }
        public string? DeliveryError {  get; set; }
    }
}
