/*
 * Repository for work center info that combines grid, read and edit access, plus a separate call
 * that updates the image from a file model.
 */
using DORSANEX.Core.DO.Repository;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public interface IWorkCenterInfoRepository :
		IGridDtoRepository<WorkCenterInfoViewModel, WorkCenterInfoInputModel>,
		IReadRepository<WorkCenterInfoViewModel>,
		IEditRepository<WorkCenterInfoInputModel, WorkCenterInfoViewModel>
	{
		void UpdateImage(WorkCenterInfoInputFileModel dto);
	}
}
