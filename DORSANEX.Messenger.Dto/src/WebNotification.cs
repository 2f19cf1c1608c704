/*
 * Holds one web notification for the user given by UserId; Viewed and every other property stay
 * settable after creation.
 */
using DORSANEX.Core.Contracts;
using System;

namespace DORSANEX.Messenger.Dto
{
    public class WebNotification : IIdContainer
    {
        public long Id { get; set; }
        public long UserId { get; set; }
        public string? Body { get; set; }
        public DateTimeOffset CreateTime { get; set; }
        public bool Viewed { get; set; }
        public string? Metadata { get; set; }
    }
}
