/*
 * Publishes ticket changes: Notify pushes each TicketChange into the subject inherited from
 * SubscriptionServiceBase, and subscribers registered through Subscribe receive it from there.
 */
using System;
using Microsoft.Extensions.Logging;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class TicketNotificationService : SubscriptionServiceBase<TicketChange>
  {

    public void Notify(TicketChange ticketChange) {
        subject.OnNext(ticketChange);
    }

    public TicketNotificationService(IServiceProvider serviceProvider, ILogger<TicketNotificationService> logger)
          : base(serviceProvider, logger) {
    }
  }
}
