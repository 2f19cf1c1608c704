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
	/// All equipment, narrowed to the listed ids and to the listed departments with their child
	/// departments; a null list does not narrow.
	/// </summary>
	private IEnumerable<Equipment> SurelyGetEquipments(IReadOnlyCollection<long> equipmentIdList, IReadOnlyCollection<long> departmentIdList)
	{
		IEnumerable<Equipment> equipments = Query.All<Equipment>().ToArray();
		if (equipmentIdList != null)
		{
			equipments = equipments.Where(x => equipmentIdList.Contains(x.Id));
		}
		if (departmentIdList != null)
		{
			var departments = GetAllChildDepartments(departmentIdList);
			equipments = equipments.Where(x => departments.Contains(x.Department));
		}
		return equipments.ToArray();
	}
}
