/*
 * Copies a technology version and returns the resulting version.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public interface ITechnologyCloner
	{

		TechnologyVersion CloneTechnologyVersion(TechnologyVersion technologyVersion);
	}
}
