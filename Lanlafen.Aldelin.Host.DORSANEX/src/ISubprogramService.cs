/*
 * Manages subprograms: listing versions and adding a new version, use cases, a grid listing, and
 * bulk delete, activate and deactivate over arrays of ids.
 */
using DORSANEX.Core.Grid;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public interface ISubprogramService
	{
		SubprogramVersionViewModel AddNewVersion(long subprogramId);
		SubprogramVersionViewModel[] GetVersions(long subprogramId);
		SubprogramUseCase[] GetUseCases(long key);
		/// <summary>
		/// Takes the id of a subprogram-to-parameters-set link, not a subprogram id.
		/// </summary>
		SubprogramShortModel GetSubprogramInfo(long subprogramToParametersSetLinkId);
		GridRequestResult<SubprogramViewModel> GetGrid(GridRequestOptions gridOptions);
		void BulkDelete(long[] subprogramIds);
		VersionStatusChangeResult BulkActivate(long[] subprogramIds);
		VersionStatusChangeResult BulkDeactivate(long[] subprogramIds);
	}
}
