/*
 * Queries machine state records to find a driver's latest SwitchedOn record and to tell whether a
 * given record is that latest one.
 */
using Lanlafen.Orm;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class JournalDataService
{
	//определяем, является ли последний простой для другого простоя - последним для машины
	public bool IsLastDowntime(MachineStateRecord record)
	{
		if (record.Type != MachineStateType.SwitchedOn) return false;
		// A SwitchedOn record with no end date counts as latest without a query.
		if (!record.EndDate.HasValue) return true;
		// Latest means no SwitchedOn record of the same driver starts after this end; e.g. end
		// 10:00 and another start 10:05 gives false.
		return !Query.All<MachineStateRecord>().Any(x => x.DriverIdentifier == record.DriverIdentifier && x.Type == MachineStateType.SwitchedOn && x.StartDate > record.EndDate.Value);
	}

	public MachineStateRecord GetLastDowntime(Guid driverIndetifier)
	{
		// Returns null when the driver has no SwitchedOn record.
		return Query.All<MachineStateRecord>().Where(x => x.DriverIdentifier == driverIndetifier && x.Type == MachineStateType.SwitchedOn).OrderByDescending(x => x.StartDate).FirstOrDefault();
	}
}
