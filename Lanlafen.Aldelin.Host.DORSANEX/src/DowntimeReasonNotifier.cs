/*
 * Publishes downtime reason events through the subject provided by SubscriptionServiceBase. Each
 * method wraps the reason in the created, changed or removed DTO subclass and pushes it with
 * OnNext, so all reason events travel on one stream and subscribers tell them apart by DTO type.
 */
using System;

using Microsoft.Extensions.Logging;

using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class DowntimeReasonNotifier : SubscriptionServiceBase<DowntimeReasonActionDto>
    {
        /// <summary>
        /// A null reason makes the DTO constructor throw ArgumentNullException, so nothing is
        /// published; the same holds for the other two methods.
        /// </summary>
        public void NotifyReasonCreated(DowntimeReasonModel reason)
        {
            var dto = new DowntimeReasonCreatedActionDto(reason);
            subject.OnNext(dto);
        }
        
        public void NotifyReasonChanged(DowntimeReasonModel reason)
        {
            var dto = new DowntimeReasonChangedActionDto(reason);
            subject.OnNext(dto);
        }
        
        public void NotifyReasonRemoved(DowntimeReasonModel reason)
        {
            var dto = new DowntimeReasonRemovedActionDto(reason);
            subject.OnNext(dto);
        }

        public DowntimeReasonNotifier(IServiceProvider serviceProvider, ILogger logger)
            : base(serviceProvider, logger)
        {
        }
    }
}
