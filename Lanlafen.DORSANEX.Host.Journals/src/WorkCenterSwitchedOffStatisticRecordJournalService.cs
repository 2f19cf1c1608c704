using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;
using System;
using System.Linq.Expressions;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals;

/// <summary>
/// Сервис мэппинга записей о выключении станка под запросы источника данных журнала отключений.
/// </summary>
/// <typeparam name="TDto">Тип выходных данных журнала отключений.</typeparam>
public class WorkCenterSwitchedOffStatisticRecordJournalMapper<TDto> : MapperBase<EquipmentSwitchedOffStatisticRecord, TDto>
	where TDto : class, IWorkCenterSwitchedOffStatisticRecordJournalModel, new()
{
	protected override Expression<Func<EquipmentSwitchedOffStatisticRecord, TDto>> MapExpression => (entity) => new TDto
	{
		Id = entity.Id,
		DowntimeEventId = entity.Record.Id,
		TotalNumberOfMachinedParts = entity.TotalNumberOfMachinedParts,
		PowerOnPeriod = entity.PowerOnPeriod,
		AutomaticOperationTime = entity.AutomaticOperationTime,
		CuttingTime = entity.CuttingTime
	};
}

/// <summary>
/// Сервис запроса данных журнала для записей о выключении станков.
/// </summary>
public class WorkCenterSwitchedOffStatisticRecordJournalService : BaseJournalService<EquipmentSwitchedOffStatisticRecord, WorkCenterSwitchedOffStatisticRecordJournalViewModel>
{
	public override GridRequestResult<WorkCenterSwitchedOffStatisticRecordJournalViewModel> GetJournalData(JournalFilter filter)
	{
		var workCenterIds = GetWorkCenters(filter.ItemIds).Keys.ToArray();

		// A statistic is listed when the switched-off state it belongs to overlaps the range.
		var filteredQuery = GetQueryable()
			.Where(e => e.Record.StartDate <= filter.DateTimeUntil && (e.Record.EndDate == null || e.Record.EndDate >= filter.DateTimeFrom))
			.Where(r => workCenterIds.Contains(r.Record.Equipment.Id));

		var (data, totalCount) = GetData(filteredQuery, filter);
		return new GridRequestResult<WorkCenterSwitchedOffStatisticRecordJournalViewModel>
		{
			Data = data,
			TotalCount = totalCount
		};
	}

	/// <summary>
	/// All mapping and paging come from the base class; this type only binds the entity to its view
	/// model.
	/// </summary>
	public WorkCenterSwitchedOffStatisticRecordJournalService(IDatabaseContext dbContext, IMapperBase<EquipmentSwitchedOffStatisticRecord, WorkCenterSwitchedOffStatisticRecordJournalViewModel> entityMapper, IEquipmentDataService equipmentDataService)
		: base(dbContext, entityMapper, equipmentDataService)
	{

	}
}
