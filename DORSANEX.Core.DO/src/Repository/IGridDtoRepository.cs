/*
 * Defines repository contracts that expose DTOs. IRepositoryBase bundles query, lookup by id, add,
 * update and delete for id-bearing view and input DTOs. IGridDtoRepository has the same operations
 * through the read and edit interfaces and adds grid paging and a full list.
 */
using DORSANEX.Core.Contracts;
using DORSANEX.Core.Grid;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Lanlafen.Orm;

namespace DORSANEX.Core.DO.Repository
{
	public interface IRepositoryBase<TViewDto, TInputDto>
		where TViewDto : IIdContainer
		where TInputDto : IIdContainer
	{
		IQueryable<TViewDto> Get();
		TViewDto Get(long id);
		/// <summary>
		/// The out value is non-null whenever the method returns true.
		/// </summary>
		bool TryGet(long id, [NotNullWhen(true)] out TViewDto dto);
		TViewDto Add(TInputDto dto);
		TViewDto Update(TInputDto dto);
		void Delete(long id);
	}

	public interface IGridDtoRepository<TViewDto, TInputDto> : IReadRepository<TViewDto>, IEditRepository<TInputDto, TViewDto>
	{
		/// <summary>
		/// renamer and localizer are optional and default to null.
		/// </summary>
		GridRequestResult<TViewDto> GetGrid(GridRequestOptions gridRequestOptions, Func<string, string> renamer = null, Func<Enum, string> localizer = null);
		List<TViewDto> GetList();
	}	
}
