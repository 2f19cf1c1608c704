/*
 * Carries two kinds of job notifications between services: job action DTOs pushed through an Rx
 * subject to typed subscribers, and one job update progress snapshot that callers can read or be
 * told about through an event. Register(JobActionBaseDto) feeds the subject. Each subscriber
 * filters by DTO type, then hands its action to the after-transaction executor, which logs any
 * exception the action throws. Progress updates replace the stored snapshot before raising the
 * event, so a handler that calls GetJobsUpdatingProgress sees the new value.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Microsoft.Extensions.Logging;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class JobNotificationService : IJobNotificationService
  {
    private readonly Subject<JobActionBaseDto> jobSubject;
    private readonly IAfterTransactionExecutor afterTransactionExecutor;
    private readonly ILogger logger;

    public event Action<JobsUpdatingProgress> OnJobsUpdateProgressChanged;

    #region Class constructors

    public JobNotificationService(IAfterTransactionExecutor afterTransactionExecutor, ILogger<JobNotificationService> logger)
    {
      this.jobSubject = new Subject<JobActionBaseDto>();
      this.jobsUpdatingProgress = new JobsUpdatingProgress(){IsUpdating = false, Progress = 0};
      this.afterTransactionExecutor = afterTransactionExecutor;
      this.logger = logger;
    }

    #endregion

    /// <summary>
    /// Volatile so a snapshot written on one thread is seen by readers on others; updates swap the
    /// whole reference rather than editing its fields.
    /// </summary>
    private volatile JobsUpdatingProgress jobsUpdatingProgress;

    public JobsUpdatingProgress GetJobsUpdatingProgress()
    {
      return this.jobsUpdatingProgress;
    }

    public void NotifyJobsUpdateProgress(bool updating, int progress)
    {
      try
      {
        this.jobsUpdatingProgress = new JobsUpdatingProgress(){IsUpdating = updating, Progress = progress};
        // If one handler throws, later handlers in the invocation list are skipped and the
        // exception is only logged; the stored snapshot has already been replaced.
        OnJobsUpdateProgressChanged?.Invoke(this.jobsUpdatingProgress);
      }
      catch (Exception e)
      {
        this.logger.LogError(e, "Error invoking OnJobsUpdateProgressChanged:");
      }
    }

    public IDisposable Subscribe<T>(Func<T, bool> filter, Action<T> action)
      where T : JobActionBaseDto
    {
      // The type test and the filter run synchronously inside OnNext, on the thread that calls
      // Register, while only the action is deferred to the executor.
      return this.jobSubject
        .Where(x => x is T)
        .Where(dto => filter((T) dto))
        .Subscribe(dto =>
        {
          //We handle subscriptions after transaction is complete so that we can safely read changes
          this.afterTransactionExecutor.Execute(_ =>
          {
            try
            {
              action((T) dto);
            }
            catch (Exception e)
            {
              this.logger.LogError(e, "JobService notify exception");
            }
          });
        });
    }

    public IDisposable Subscribe<T>(Action<T> action)
      where T : JobActionBaseDto
    {
      return this.jobSubject
        .Where(x => x is T)
        .Subscribe(dto =>
        {
          this.afterTransactionExecutor.Execute(_ =>
          {
            try
            {
              action((T) dto);
            }
            catch (Exception e)
            {
              this.logger.LogError(e, "JobService notify exception");
            }
          });
        });
    }

    public void Register(JobActionBaseDto action)
    {
      this.jobSubject.OnNext(action);
    }

    public void Register(JobsUpdatingProgress progress)
    {
      this.jobsUpdatingProgress = progress;
      try
      {
        OnJobsUpdateProgressChanged?.Invoke(progress);
      }
      catch (Exception e)
      {
        this.logger.LogError(e, "Error invoking OnJobsUpdateProgressChanged:");
      }
    }
  }
}
