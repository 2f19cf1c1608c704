/*
 * Derives the actions offered for a job from its primary and secondary status, its technology
 * stage and its current operation run, combined as flags. GetAvailableActions asks each private
 * predicate in turn and ORs in the matching flags, so several actions can be offered at once. The
 * operation and cycle predicates look up the stage model by id from technologyStageModelProvider
 * and decide from where the current operation sits in it. Edit is granted by either the start rule
 * or the postpone rule.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class JobAvailableActionsProvider
{
	private readonly TechnologyStageModelProvider technologyStageModelProvider;

	private bool CanBeStarted(
		JobStatus status,
		SecondaryJobStatus secondaryJobStatus)
	{
		// A postponed job can be started again whatever its primary status.
		return status == JobStatus.Scheduled || secondaryJobStatus == SecondaryJobStatus.Postponed;
	}

	private bool CanBePaused(
		JobStatus status,
		SecondaryJobStatus secondaryJobStatus)
	{
		// Only a started job with no secondary state can be paused, so an already paused or
		// postponed job is excluded.
		return status == JobStatus.Started && secondaryJobStatus == SecondaryJobStatus.None;
	}

	private bool CanBeResumed(
		SecondaryJobStatus secondaryJobStatus)
	{
		return secondaryJobStatus == SecondaryJobStatus.Paused;
	}

	/// <summary>
	/// Moving on is allowed only along a plain run of operations: not from the stage's last
	/// operation, not from the last one in a cycle, and not when the next operation opens a cycle,
	/// which CanStartNewCycle handles instead.
	/// </summary>
	private bool CanMoveToNextOperation(
		JobStatus status,
		long? technologyStageId,
		JobOperationRun? currentJobOperationRun)
	{
		if (status != JobStatus.Started)
		{
			return false;
		}

		if (technologyStageId is null)
		{
			return false;
		}

		if (currentJobOperationRun is null)
		{
			return false;
		}

		var technology = technologyStageModelProvider[technologyStageId.Value];
		if (technology.IsLast(currentJobOperationRun.TechnologyOperation.Id))
		{
			return false;
		}

		if (technology.IsLastInCycle(currentJobOperationRun.TechnologyOperation.Id))
		{
			return false;
		}

		var nextOperationId = technology.NextOperation(currentJobOperationRun.TechnologyOperation.Id);
		if (nextOperationId is null)
		{
			return false;
		}

		if (technology.IsFirstInCycle(nextOperationId.Value))
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// True exactly when the next operation begins a cycle, so for the same inputs this and
	/// CanMoveToNextOperation are never both true.
	/// </summary>
	private bool CanStartNewCycle(
		JobStatus status,
		long? technologyStageId,
		JobOperationRun? currentJobOperationRun)
	{
		if (status != JobStatus.Started)
		{
			return false;
		}

		if (technologyStageId is null)
		{
			return false;
		}

		if (currentJobOperationRun is null)
		{
			return false;
		}

		var technology = technologyStageModelProvider[technologyStageId.Value];
		
		var nextOperationId = technology.NextOperation(currentJobOperationRun.TechnologyOperation.Id);
		if (nextOperationId is null)
		{
			return false;
		}

		if (technology.IsFirstInCycle(nextOperationId.Value))
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Offered whenever the current operation belongs to a cycle, regardless of its position within
	/// it.
	/// </summary>
	private bool CanStartNextCycle(
		JobStatus status,
		long? technologyStageId,
		JobOperationRun? currentJobOperationRun)
	{
		if (status != JobStatus.Started)
		{
			return false;
		}

		if (technologyStageId is null)
		{
			return false;
		}

		if (currentJobOperationRun is null)
		{
			return false;
		}

		var technology = technologyStageModelProvider[technologyStageId.Value];
		if (!technology.IsCycle(currentJobOperationRun.TechnologyOperation.Id))
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Same as CanStartNextCycle but also requires an operation after the cycle; a cycle with
	/// nothing following it cannot be exited.
	/// </summary>
	private bool CanExitCycle(
		JobStatus status,
		long? technologyStageId,
		JobOperationRun? currentJobOperationRun)
	{
		if (status != JobStatus.Started)
		{
			return false;
		}

		if (technologyStageId is null)
		{
			return false;
		}

		if (currentJobOperationRun is null)
		{
			return false;
		}

		var technology = technologyStageModelProvider[technologyStageId.Value];

		if (technology.NextOperationAfterCycle(currentJobOperationRun.TechnologyOperation.Id) is null)
		{
			return false;
		}

		if (!technology.IsCycle(currentJobOperationRun.TechnologyOperation.Id))
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Depends on the primary status alone, so a started job that is paused can still be completed.
	/// </summary>
	private bool CanBeCompleted(
		JobStatus status)
	{
		if (status != JobStatus.Started)
		{
			return false;
		}

		return true;
	}

	private bool CanBePostponed(
		JobStatus status,
		SecondaryJobStatus secondaryJobStatus)
	{
		return status == JobStatus.Scheduled && secondaryJobStatus == SecondaryJobStatus.None;
	}
	
	public AvailableJobActions GetAvailableActions(
		JobStatus status,
		SecondaryJobStatus secondaryJobStatus,
		long? technologyStageId,
		JobOperationRun? currentJobOperationRun,
		JobPool? jobPool)
	{
		var actions = AvailableJobActions.None;

		if (CanBeStarted(status, secondaryJobStatus))
			actions |= AvailableJobActions.Start | AvailableJobActions.Edit;

		if (CanBePaused(status, secondaryJobStatus))
			actions |= AvailableJobActions.Suspend;

		if (CanBeResumed(secondaryJobStatus))
			actions |=  AvailableJobActions.Resume;

		if (CanMoveToNextOperation(status, technologyStageId, currentJobOperationRun))
			actions |= AvailableJobActions.NextOperation;

		if (CanStartNewCycle(status, technologyStageId, currentJobOperationRun))
			actions |= AvailableJobActions.NewCycle;

		if (CanStartNextCycle(status, technologyStageId, currentJobOperationRun))
			actions |= AvailableJobActions.NextCycle;

		if (CanExitCycle(status, technologyStageId, currentJobOperationRun))
			actions |= AvailableJobActions.ExitCycle;

		if (CanBeCompleted(status))
			actions |= AvailableJobActions.Complete;

		if (CanBePostponed(status, secondaryJobStatus))
			actions |= AvailableJobActions.Postpone | AvailableJobActions.Edit;

		// A non-null pool adds AddToPool whatever the job's status.
		if (jobPool is not null)
			actions |= AvailableJobActions.AddToPool;

		return actions;
	}

	public JobAvailableActionsProvider(TechnologyStageModelProvider technologyStageModelProvider)
	{
		this.technologyStageModelProvider = technologyStageModelProvider;
	}
}
