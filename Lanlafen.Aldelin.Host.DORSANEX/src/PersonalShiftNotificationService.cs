/*
 * Publishes PersonalShiftsUpdated events holding the affected work center ids onto the base
 * class's subject, so that subscribers registered through the base class are told about them.
 */
using System.Reactive.Subjects;
using Microsoft.Extensions.Logging;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class PersonalShiftNotificationService(IServiceProvider serviceProvider, ILogger logger)
    : SubscriptionServiceBase<PersonalShiftsUpdated>(serviceProvider, logger)
{
    public void NotifyUpdatedOnWorkCenters(IReadOnlyCollection<long> workCenterIds)
    {
        subject.OnNext(new PersonalShiftsUpdated { WorkCenterIds = workCenterIds });
    }
}
