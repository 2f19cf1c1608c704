/*
 * Lists the notifications the host can push to an operator client: state reloads, setting changes,
 * and equipment, job, ticket, shift and master registration updates. Each is an awaitable call
 * carrying its payload.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IOperatorClient
{
	Task ReloadState();
	Task SettingChanged(string sid, object value);
	Task EquipmentChanged(OperatorEquipmentDto equipmentDto);
	Task EquipmentRemoved(long equipmentId);
	Task EquipmentStateChanged(CurrentEquipmentStateDto equipmentStateDto);
	Task EquipmentProgramNameChanged(EquipmentProgramNameDto equipmentProgramNameDto);
	Task JobChanged(JobDto job);
	Task JobsRemoved(long[] jobIds);
	Task JobsUpdatingProgressChanged(JobsUpdatingProgress progress);
	/// <summary>
	/// Carries the new count together with the equipment it belongs to.
	/// </summary>
	Task UnclassifiedDowntimeCountChanged(int number, long equipmentId);
	Task TicketChanged(TicketDto ticket);
	Task PersonalShiftUpdated();
	Task PersonalShiftsOpened(PersonalShiftsOpened dto);
	Task PersonalShiftsClosed(PersonalShiftsClosed dto);
	Task MasterRegistrationUpdated();
}
