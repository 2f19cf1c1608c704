/*
 * Grid, read and edit repository for profiles, with add, update and delete overloads that also
 * take a userSid string.
 */
using DORSANEX.Core.DO.Repository;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public interface IStructureProfileRepository<TViewDto, TInputDto> :
		IGridDtoRepository<TViewDto, TInputDto>,
		IReadRepository<TViewDto>,
		IEditRepository<TInputDto, TViewDto>
	{
		TViewDto Add(TInputDto dto, string userSid);
		TViewDto Update(TInputDto entity, string userSid);
		void Delete(long id, string userSid);
	}
}
