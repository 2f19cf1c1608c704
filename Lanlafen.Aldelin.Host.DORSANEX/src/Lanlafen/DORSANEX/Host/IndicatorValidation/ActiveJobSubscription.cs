/*
 * Forwards job action notifications into the validation events heap while the runtime is started,
 * keeping only production jobs with an equipment id and only run, suspend, resume and complete
 * actions.
 */
using System;
using DORSANEX.Core;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.IndicatorValidation;

public class ActiveJobSubscription(IJobNotificationService jobNotificationService, ValidationEventsHeapService validationEventsHeapService)
    : RuntimeBase
{
    /// <summary>
    /// Set by InnerStart and null whenever no subscription is held.
    /// </summary>
    private IDisposable? jobActionSubscription;

    /// <summary>
    /// Only automatic jobs on a known equipment that run, suspend, resume or complete are
    /// forwarded.
    /// </summary>
    protected override void InnerStart()
    {
        jobActionSubscription = jobNotificationService.Subscribe<JobActionBaseDto>(
            jobAction => jobAction is { Job: { EquipmentId: not null, ProductionType: ProductionType.Production }, }
                && jobAction is JobRunnedActionDto or JobSuspendedActionDto or JobResumedActionDto or JobCompletedActionDto,
            validationEventsHeapService.EnqueueEvent
        );
    }

    protected override void InnerStop()
    {
        jobActionSubscription?.Dispose();
        // Clearing the field after disposal makes a repeated stop skip the Dispose call.
        jobActionSubscription = null;
    }
}
