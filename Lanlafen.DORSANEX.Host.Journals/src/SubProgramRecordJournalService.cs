/*
 * Builds the sub-program interval journal. It selects records from the filter's work centres whose
 * intervals overlap the requested time range, then hands the query and filter to GetData for rows
 * and a total count. Records link to work centres only through DriverIdentifier, so the grouping
 * built first serves both the query filter and the later filling of each row's work-centre list.
 */
using System;
using System.Linq;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Core;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using Lanlafen.Orm.Linq;
using DORSANEX.Core.Grid;

namespace Lanlafen.DORSANEX.Host.Journals;
public class SubProgramRecordJournalService : BaseJournalService<SubProgramRecord, SubProgramRecordJournalViewModel>
{
	public override GridRequestResult<SubProgramRecordJournalViewModel> GetJournalData(JournalFilter filter)
	{
		var allEquipments = GetWorkCenters(filter.ItemIds).Values.GroupBy(x => x.DriverIdentifier).ToDictionary(x => x.Key, x => x.ToArray());

		var driverIdentifiers = allEquipments.Keys.ToArray();
		// Overlap test: for a range of 10:00–12:00, a record from 09:00–10:30 and an open record
		// from 11:00 match, while one from 08:00–09:30 does not.
		var query = GetQueryable()
			.Where(e => e.StartDate <= filter.DateTimeUntil && (e.EndDate == null || e.EndDate >= filter.DateTimeFrom))
			.Where(r => driverIdentifiers.Contains(r.DriverIdentifier));

		// The lookup below throws if a returned row's driver identifier has no work centre, which
		// the driver filter rules out.
		var (data, totalCount) = GetData(query, filter);
		foreach (var item in data)
		{
			// A driver that serves several work centres lists all of them on the row.
			item.WorkCenters = allEquipments[item.DriverIdentifier].Select(x => new IdNameModel() { Id = x.Id, Name = x.Name }).ToArray();
		}

		return new()
		{ 
			Data = data, 
			TotalCount = totalCount 
		};
	}

	public SubProgramRecordJournalService(IDatabaseContext dbContext, IMapperBase<SubProgramRecord, SubProgramRecordJournalViewModel> entityMapper, IEquipmentDataService equipmentDataService)
		: base(dbContext, entityMapper, equipmentDataService)
	{

	}
}
