/*
 * Publishes downtime lifecycle events through the subject that SubscriptionServiceBase provides.
 * Each method wraps the model in the matching DTO subclass and pushes it with OnNext, so
 * subscribers get a single stream and tell the events apart by DTO type. Each DTO is built at call
 * time, so subscribers see the model as it was then.
 */
using System;

using Microsoft.Extensions.Logging;

using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// DowntimeInfoService calls the three Notify methods after its own create, close and update
    /// steps.
    /// </summary>
    public class DowntimeInfoNotifier : SubscriptionServiceBase<DowntimeInfoActionDto>
    {
        public void NotifyDowntimeStarted(DowntimeInfoModel model)
        {
            var dto = new DowntimeInfoCreatedActionDto(model);
            subject.OnNext(dto);
        }

        public void NotifyDowntimeChanged(DowntimeInfoModel model)
        {
            var dto = new DowntimeInfoChangedActionDto(model);
            subject.OnNext(dto);
        }

        public void NotifyDowntimeClosed(DowntimeInfoModel model)
        {
            var dto = new DowntimeInfoClosedActionDto(model);
            subject.OnNext(dto);
        }

        public DowntimeInfoNotifier(IServiceProvider serviceProvider, ILogger logger)
            : base(serviceProvider, logger)
        {
        }
    }
}
