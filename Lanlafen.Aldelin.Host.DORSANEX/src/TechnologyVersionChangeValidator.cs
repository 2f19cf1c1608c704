/*
 * Enforces the rules for changing a technology version's life-cycle state, all based on jobs tied
 * to the version's stages. Each rule queries jobs whose TechnologyStage is one of the version's
 * stages and throws InvalidOperationBusinessException with a localized message when it finds a
 * conflict. The public check methods and HasJobs can also be called on their own.
 */
using DORSANEX.Core.Localization;
using System.Linq;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class TechnologyVersionChangeValidator
    : LifeCycleStateChangeValidatorBase,
        ILifeCycleStateChangeValidator<TechnologyVersion>,
        ITechnologyVersionValidator
{
    private readonly ILocalizationService localizer;

    public void EnsureLifeCycleStateChangeValid(
        TechnologyVersion technologyVersion,
        LifeCycleState oldLifeCycleState,
        LifeCycleState newLifeCycleState)
    {
        // The base check accepts every change, so the rules below decide.
        base.EnsureLifeCycleStateChangeValid(technologyVersion, oldLifeCycleState, newLifeCycleState);

        // The three checks are independent and run in order. For example, Valid to Changing runs
        // both the active-job check and the job-run check, and the first failure throws.
        if (oldLifeCycleState == LifeCycleState.Valid)
        {
            EnsureHasNoActiveJobs(technologyVersion);
        }

        if (newLifeCycleState == LifeCycleState.Changing ||
            newLifeCycleState == LifeCycleState.PendingValid)
        {
            EnsureHasNoJobRuns(technologyVersion);
        }

        if (newLifeCycleState == LifeCycleState.Valid)
        {
            // Entering Valid also requires TechnologyVersionValidator.EnsureValid to pass on the
            // version.
            var validator = new TechnologyVersionValidator(technologyVersion);
            validator.EnsureValid();
        }
    }

    public void EnsureHasNoActiveJobs(TechnologyVersion technologyVersion)
    {
        // Only the first in-progress job is fetched, since it is named in the error message.
        var activeJob = (
                from job in Query.All<Job>()
                join stage in technologyVersion.Stages
                    on job.TechnologyStage equals stage
                where job.Status == JobStatus.InProgress
                select job)
            .FirstOrDefault();
            
        if (activeJob != null)
        {
            throw new InvalidOperationBusinessException(
                localizer.Translate("technologyXHasActiveJobY", technologyVersion, activeJob));
        }
    }

    public void EnsureHasNoJobRuns(TechnologyVersion technologyVersion)
    {
        // Completed jobs count as well: once a version has been run, it cannot go back to Changing
        // or PendingValid.
        var jobRun = (
                from job in Query.All<Job>()
                join stage in technologyVersion.Stages
                    on job.TechnologyStage equals stage
                where job.Status == JobStatus.InProgress ||
                    job.Status == JobStatus.Completed
                select job)
            .Any();
            
        if (jobRun)
        {
            throw new InvalidOperationBusinessException(
                localizer.Translate("technologyXHadJobRuns", technologyVersion));
        }
    }

    public void EnsureHasNoJob(TechnologyVersion technologyVersion)
    {
        // Any job on the version's stages fails this check, whatever its status.
        var existingJob = (
                from job in Query.All<Job>()
                join stage in technologyVersion.Stages
                    on job.TechnologyStage equals stage
                select job)
            .FirstOrDefault();

        if (existingJob != null)
        {
            throw new InvalidOperationBusinessException(
                localizer.Translate("technologyXHasJobY", technologyVersion, existingJob));
        }
    }


    public bool HasJobs(TechnologyVersion technologyVersion)
    {
        // Uses the same join as the checks, but returns true or false instead of throwing.
        var jobStage = (
            from job in Query.All<Job>()
            join stage in technologyVersion.Stages
                on job.TechnologyStage equals stage
            select stage);

        return jobStage.Any();
    }

    public TechnologyVersionChangeValidator(ILocalizationService localizer)
    {
        this.localizer = localizer;
    }
}
