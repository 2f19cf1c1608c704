/*
 * Checks on a technology version's jobs; the Ensure methods return nothing, while HasJobs returns
 * its answer as a bool.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface ITechnologyVersionValidator
{
	void EnsureHasNoActiveJobs(TechnologyVersion technologyVersion);
	void EnsureHasNoJob(TechnologyVersion technologyVersion);
	void EnsureHasNoJobRuns(TechnologyVersion technologyVersion);
	bool HasJobs(TechnologyVersion technologyVersion);
}
