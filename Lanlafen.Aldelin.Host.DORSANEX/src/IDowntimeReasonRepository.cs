using DORSANEX.Core.DO.Repository;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	/// <summary>
	/// Grid repository of downtime reasons (ReferenceBookReasonsOfDowntime); DowntimeReasonRepository checks a
	/// reason's uses before deleting it.
	/// </summary>
	public interface IDowntimeReasonRepository<TViewDto, TInputDto> : IGridDtoRepository<TViewDto, TInputDto>
	{
	}
}
