/*
 * Keeps started production jobs' machined part counts in step with machine statistics events while
 * the runtime runs. InnerStart subscribes to the event source and handles each event inside a
 * system session. It finds jobs on equipment that has the event's driver identifier and machine
 * statistics output enabled, checks them against the event's channel, and advances their counters
 * from the reported running total. InnerStop disposes the subscription.
 */
using System;
using System.Linq;
using DORSANEX.Adapter.Contracts;
using DORSANEX.Core;
using DORSANEX.Core.Security;
using DORSANEX.Core.Services;
using Microsoft.Extensions.Logging;
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Orm.Linq;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class JobRuntimeService : RuntimeBase
  {
    private readonly IEventSource eventSource;
    private readonly IJobNotificationService jobNotificationService;
    private readonly IDateTimeOffsetProvider timeProvider;
    private readonly ICurrentUserProvider currentUserProvider;
    private readonly ISystemSessionExecutor systemSessionExecutor;
    private readonly ILogger<JobRuntimeService> logger;
    private IDisposable subscription;

    protected override void InnerStart()
    {

      this.subscription = this.eventSource.EventsIncludingPreviousOf<MachineStatisticsEventInfo>().Subscribe(e =>
      {
        // Any exception from the session, query or updates is logged and kept from leaving the
        // subscription callback, but the remaining jobs of that event are not processed.
        try
        {
          this.systemSessionExecutor.Execute(() =>
          {
            var productionEventItemsToBeUpdated = Query
              .All<ProductionJob>()
              .Where(x => x.Equipment.DriverIdentifier == e.DriverIdentifier && x.Status == JobStatus.Started && x.Equipment.UseMachineStatisticsOutput)
              .Select(x => new 
              { 
                Job = x, 
                MainChannel = x.Equipment.MainChannel 
              });

            foreach (var item in productionEventItemsToBeUpdated)
            {
              var job = item.Job;

              // A job without its own channel number uses the equipment's main channel; for
              // example, with main channel 1, an event for channel 2 skips the job.
              if ((job.ChannelNumber ?? item.MainChannel) != e.Number)
              {
                continue;
              }

              // Jobs whose SecondaryStatus is neither None nor Paused are left untouched. A paused
              // job only has its baseline moved, so parts reported while it was paused are not
              // added later.
              var isChanged = e.TotalNumberOfMachinedParts != job.PrevMachineStatisticsTotalCount;


              //Если джоба в производстве, считаем станкоциклы с момента последнего измерения до текущего и обновляем кол-во обработанных деталей и кол-во отборынх в джобе
              if (job.SecondaryStatus == SecondaryJobStatus.None)
              {
                // The total is a running counter, so only its increase is added. Example: a
                // previous total of 100 and an event total of 107 add 7 and store 107; a drop to 3
                // adds Max(-97, 0) = 0 but still moves the baseline to 3 and sends an update
                // notification.
                var machineCount = Math.Max(e.TotalNumberOfMachinedParts - job.PrevMachineStatisticsTotalCount, 0);
                if (isChanged || machineCount != 0)
                {
                  job.MachineStatisticsCount += machineCount;
                  job.PrevMachineStatisticsTotalCount = e.TotalNumberOfMachinedParts;
                  this.jobNotificationService.Register(new JobUpdatedActionDto(job, this.currentUserProvider.GetCurrentUserSid(), this.timeProvider.Now));
                }
              }
              else if (job.SecondaryStatus == SecondaryJobStatus.Paused 
                && isChanged)
              {
                //Если джоба в подготовке, обновляем только кол-во отборынх деталей в джобе 
                job.PrevMachineStatisticsTotalCount = e.TotalNumberOfMachinedParts;
              }
            }
          });
        }
        catch (Exception ex)
        {
          this.logger.LogError(ex, "Error handling MachineStatisticsEventInfo");
        }
      });
    }

    protected override void InnerStop()
    {
      // Cleared after disposing so a repeated stop does nothing.
      this.subscription?.Dispose();
      this.subscription = null;
    }

    #region Class constructors

    public JobRuntimeService(IEventSource eventSource, IJobNotificationService jobNotificationService,
      IDateTimeOffsetProvider timeProvider, ICurrentUserProvider currentUserProvider,
      ISystemSessionExecutor systemSessionExecutor,
      ILogger<JobRuntimeService> logger)
    {
      this.eventSource = eventSource;
      this.jobNotificationService = jobNotificationService;
      this.timeProvider = timeProvider;
      this.currentUserProvider = currentUserProvider;
      this.systemSessionExecutor = systemSessionExecutor;
      this.logger = logger;
    }

    #endregion
  }
}
