/*
 * Manages the directed predecessor and successor links between jobs by reading and changing each
 * job's PreviousJobs and NextJobs collections through the database session. Every query projects
 * jobs through one shared expression. GetDependencyFree lists the jobs that can be linked without
 * closing a loop. Add methods run a breadth-first cycle check, link each job, and then register a
 * dependency-changed notification for the edited job and, with the opposite mode, for every job on
 * the other end. Remove methods skip the check but notify the same way.
 */
using Lanlafen.DORSANEX.Host.Contracts;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Exceptions;
using DORSANEX.Core.Security;
using DORSANEX.Core.Services;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;

namespace Lanlafen.Aldelin.Host.DORSANEX.Planning
{
  public class JobDependencyService : IJobDependencyService
  {
    /// <summary>
    /// An expression tree, so Select over an IQueryable source can hand it to the query provider.
    /// It is built once in the constructor and shared by every query method.
    /// </summary>
    private readonly Expression<Func<Job, JobDependencyViewModel>> map;

    private readonly IJobNotificationService jobNotificationService;
    private readonly ICurrentUserProvider userProvider;
    private readonly IDateTimeOffsetProvider timeProvider;
    private readonly IDatabaseContext dbContext;

    public JobDependencyService(
      IJobNotificationService jobNotificationService,
      ICurrentUserProvider userProvider,
      IDateTimeOffsetProvider timeProvider,
      IDatabaseContext dbContext)
    {
      this.jobNotificationService = jobNotificationService;
      this.userProvider = userProvider;
      this.timeProvider = timeProvider;
      this.dbContext = dbContext;

      // Non-production jobs get zero quantities and no measure unit. Actual quantity is accepted
      // plus undefined, so 8 accepted and 2 undefined give 10. While ActualStart is still default,
      // the planned start and end are shown; once it is set, both come from the actual fields.
      map = job => new JobDependencyViewModel
      {
        Id = job.Id,
        Name = job.Name,
        Status = job.Status,
        SecondaryStatus = job.SecondaryStatus,
        ProductionItem = job.TechnologyStage.TechnologyVersion.Technology.ProductVersion.Name,
        PlannedQuantity = job is ProductionJob ? ((ProductionJob)job).PlannedCount : 0,
        ActualQuantity = job is ProductionJob ? ((ProductionJob)job).ActualQuantity.Accepted + ((ProductionJob)job).ActualQuantity.Undefined : 0,
        MeasureUnit = job is ProductionJob && ((ProductionJob)job).ProductVersion.Product.MeasureUnit != null
          ? new MeasureUnitBaseModel
          {
            Name = ((ProductionJob)job).ProductVersion.Product.MeasureUnit.Name,
            Symbol = ((ProductionJob)job).ProductVersion.Product.MeasureUnit.Symbol
          }
          : null,
        Equipment = job.Equipment.Name,
        Start = job.ActualStart == default ? job.PlannedStart : job.ActualStart,
        End = job.ActualStart == default ? job.PlannedEnd : job.ActualEnd
      };
    }

    public IQueryable<JobDependencyViewModel> GetDependencyFree(long jobId, DependencyMode dependencyMode)
    {
      // Candidate predecessors exclude every job downstream of this one, and candidate successors
      // exclude every job upstream, because linking either would form a loop. Any other mode
      // throws NotSupportedException.
      Func<Job, IEnumerable<Job>> selector = dependencyMode switch {
        DependencyMode.Previous => job => GetAllNext(job),
        DependencyMode.Next => job => GetAllPrevious(job),
        _ => throw new NotSupportedException()
      };

      // The transitive set is materialised once, so the query below compares against a fixed
      // array.
      var dependencies = selector(GetJob(jobId)).ToArray();

      // The job itself is excluded too, but jobs that are already directly linked are not filtered
      // out here.
      return dbContext.Session.Query.All<Job>()
        .Where(job => job.Id != jobId)
        .Where(job => !dependencies.Contains(job))
        .Select(map);
    }

    public IQueryable<JobDependencyViewModel> GetPrevious(long jobId) =>
      GetJob(jobId).PreviousJobs.Select(map);

    public IQueryable<JobDependencyViewModel> GetNext(long jobId) =>
      GetJob(jobId).NextJobs.Select(map);

    public void AddPrevious(long jobId, params long[] previousJobs)
    {
      // Runs before anything is changed, so a detected cycle throws with no link added.
      EnsureHasNoCycles(jobId, previousJobs, DependencyMode.Previous);
      var job = GetJob(jobId);
      var jobDependencyCollection = new List<Job>();
      foreach (var previousJobId in previousJobs) 
      {
        var previousJob = GetJob(previousJobId);
        job.PreviousJobs.Add(previousJob);
        jobDependencyCollection.Add(previousJob);
      }
      // Each job on the other end is notified with the opposite mode, since it sits on the other
      // side of the same link.
      NotifyDependencyChanged(job, DependencyMode.Previous);
      foreach (var dependency in jobDependencyCollection)
        NotifyDependencyChanged(dependency, DependencyMode.Next);
    }

    public void RemovePrevious(long jobId, params long[] previousJobIdList)
    {
      // No cycle check is needed because removing links cannot create a loop. Every id must still
      // resolve, or GetJob throws EntityNotFoundException.
      var job = GetJob(jobId);
      var jobDependencyCollection = new List<Job>();
      foreach (var previousJobId in previousJobIdList)
      {
        var previousJob = GetJob(previousJobId);
        job.PreviousJobs.Remove(previousJob);
        jobDependencyCollection.Add(previousJob);
      }
      NotifyDependencyChanged(job, DependencyMode.Previous);
      foreach (var dependency in jobDependencyCollection)
        NotifyDependencyChanged(dependency, DependencyMode.Next);
    }

    public void AddNext(long jobId, params long[] nextJobsIdList)
    {
      EnsureHasNoCycles(jobId, nextJobsIdList, DependencyMode.Next);
      var job = GetJob(jobId);
      var jobDependencyCollection = new List<Job>();
      foreach (var nextJobId in nextJobsIdList)
      {
        var nextJob = GetJob(nextJobId);
        job.NextJobs.Add(nextJob);
        jobDependencyCollection.Add(nextJob);
      }
      NotifyDependencyChanged(job, DependencyMode.Next);
      foreach (var dependency in jobDependencyCollection)
        NotifyDependencyChanged(dependency, DependencyMode.Previous);
    }

    public void RemoveNext(long jobId, params long[] nextJobsIdList)
    {
      var job = GetJob(jobId);
      var jobDependencyCollection = new List<Job>();
      foreach (var nextJobId in nextJobsIdList)
      {
        var nextJob = GetJob(nextJobId);
        job.NextJobs.Remove(nextJob);
        jobDependencyCollection.Add(nextJob);
      }
      NotifyDependencyChanged(job, DependencyMode.Next);
      foreach (var dependency in jobDependencyCollection)
        NotifyDependencyChanged(dependency, DependencyMode.Previous);
    }

    /// <summary>
    /// In Previous mode the search starts at the job, follows NextJobs, and fails if it reaches a
    /// new predecessor. In Next mode it starts at the new successors and fails if it reaches the
    /// job. With links 5→6→7, adding 7 as previous of 5 visits 5, 6 and 7 and throws at 7.
    /// </summary>
    private void EnsureHasNoCycles(long jobId, long[] dependencies, DependencyMode dependencyMode)
    {
      // A job listed as its own dependency is rejected before any traversal.
      if (dependencies.Contains(jobId))
        throw new Exception($"Job dependency cycle: {GetJob(jobId)} -> {GetJob(jobId)}");
      var queue = new Queue<Job>();
      var checklist = new HashSet<Job>();
      var attempted = new HashSet<Job>();
      if (dependencyMode == DependencyMode.Previous) {
        queue.Enqueue(GetJob(jobId));
        foreach (var dependency in dependencies) {
          checklist.Add(GetJob(dependency));
        }
      }
      else 
      {
        foreach (var dependency in dependencies) {
          queue.Enqueue(GetJob(dependency));
        }
        checklist.Add(GetJob(jobId));
      }
      while (queue.TryDequeue(out var current)) 
      {
        // Add returns false for a job already visited, so shared branches are expanded only once.
        if (attempted.Add(current)) 
        {
          foreach (var next in current.NextJobs)
          {
            queue.Enqueue(next);
          }
          if (checklist.Contains(current))
            throw new Exception($"Job dependency cycle: {current} -> {current}");
          attempted.Add(current);
        }
      }
    }

    /// <summary>
    /// Every public method resolves ids through here. An unknown id throws EntityNotFoundException
    /// instead of returning null.
    /// </summary>
    private Job GetJob(long jobId)
    {
      var job = dbContext.Session.Query.SingleOrDefault<Job>(jobId);
      return job ?? throw new EntityNotFoundException<Job>(jobId);
    }

    private IEnumerable<Job> GetAllPrevious(Job job)
    {
      // Recurses through all transitive predecessors; Union drops jobs reached along several
      // paths.
      var previous = job.PreviousJobs.ToArray();
      return previous.Union(previous.SelectMany(p => GetAllPrevious(p)));
    }

    private IEnumerable<Job> GetAllNext(Job job)
    {
      var next = job.NextJobs.ToArray();
      return next.Union(next.SelectMany(p => GetAllNext(p)));
    }

    private void NotifyDependencyChanged(Job job, DependencyMode dependencyMode)
    {
      // Each notification carries the job, the changed side, the current user's SID and the
      // provider's current time.
      var userName = userProvider.GetCurrentUserSid();
      var date = timeProvider.Now;
      jobNotificationService.Register(new JobDependencyChangedActionDto(
        job,
        dependencyMode,
        userName,
        date));
    }
  }
}
