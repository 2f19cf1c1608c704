using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Event about change equipment staff (downtime) list.
    /// </summary>
    public class EquipmentStaffChanged
    {
        /// <summary>
        /// List of work center identifiers for which the team has changed.
        /// </summary>
        public required IReadOnlyCollection<long> WorkCenterIds { get; set; }
        /// <summary>
        /// List of identifiers of changed staff.
        /// </summary>
        public required IReadOnlyCollection<long> StaffIds { get; set; }
    }

    /// <summary>
    /// Service for notification about change equipment staff (downtime) list.
    /// </summary>
    public class EquipmentStaffNotificationService : SubscriptionServiceBase<EquipmentStaffChanged>
    {
        /// <summary>
        /// Notify about change equipment staff (downtime) list.
        /// </summary>
        public void Notify(EquipmentStaffChanged @event)
        {
            // Subscribers receive the event synchronously on the caller's thread, in the manner
            // SubscriptionServiceBase dispatches it.
            subject.OnNext(@event);
        }

        /// <inheritdoc/>
        public EquipmentStaffNotificationService(IServiceProvider serviceProvider, ILogger logger) : base(serviceProvider, logger)
        {
        }
    }
}
