namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Параметр подписки на изменение истории тикета.
    /// </summary>
    public class TicketHistorySubscriptionParams : SignalRSubscriptionParams
    {
        /// <summary>
        /// Id тикета.
        /// </summary>
        public long TicketId { get; set; }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // The hash uses only TicketId, which keeps it consistent with Equals.
            return TicketId.GetHashCode();
        }

        /// <inheritdoc/>
        public override bool Equals(object? obj)
        {
            // Only TicketId is compared. UserSid is ignored.
            return obj is TicketHistorySubscriptionParams paramsObj && paramsObj.TicketId == TicketId;
        }
    }
}
