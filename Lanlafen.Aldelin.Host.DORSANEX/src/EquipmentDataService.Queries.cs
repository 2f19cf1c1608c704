using System;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public partial class EquipmentDataService
{
	public IEnumerable<long> GetAvailableWorkCenterIds(
		string userSid,
		IReadOnlyCollection<long> workCenterIds = null,
		IReadOnlyCollection<long> departmentIds = null)
	{
		return SurelyGetEquipments(workCenterIds, departmentIds)
			.Where(x => IsAvailable(x, userSid))
			.Select(x => x.Id)
			.ToArray();
	}

	/// <summary>
	/// All equipment when both lists are null; else the listed equipment together with that of the
	/// listed departments and their child departments (the structural units a filter selects).
	/// </summary>
	private IEnumerable<Equipment> SurelyGetEquipments(IReadOnlyCollection<long> equipmentIdList, IReadOnlyCollection<long> departmentIdList)
	{
		IEnumerable<Equipment> equipments = Query.All<Equipment>().ToArray();
		if (equipmentIdList != null || departmentIdList != null)
		{
			var departments = GetAllChildDepartments(departmentIdList ?? Array.Empty<long>());
			equipments = equipments.Where(x => equipmentIdList?.Contains(x.Id) == true || departments.Contains(x.Department));
		}
		return equipments.ToArray();
	}
}
