/*
 * Repository contract for clearing settings that adds a grid query, where the optional renamer
 * maps strings and the optional localizer turns enum values into strings.
 */
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IClearJournalRepository<TViewDto, TInputDto> : IRepositoryBase<TViewDto, TInputDto>
	where TViewDto : IIdContainer
	where TInputDto : IIdContainer
{
	GridRequestResult<TViewDto> GetGrid(GridRequestOptions gridRequestOptions, Func<string, string>? renamer = null, Func<Enum, string>? localizer = null);
}
