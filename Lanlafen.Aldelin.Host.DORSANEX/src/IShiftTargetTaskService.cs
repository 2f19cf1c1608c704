/*
 * Creates, updates or upserts shift targets from their XML form, and removes a shift target by its
 * external identifier string.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public interface IShiftTargetTaskService
	{
		ShiftTarget CreateShiftTarget(ShiftTargetXml shiftTargetXml);
		ShiftTarget CreateOrUpdateShiftTarget(ShiftTargetXml shiftTargetXml);
		ShiftTarget UpdateShiftTarget(ShiftTargetXml shiftTargetXml);
		void RemoveShiftTarget(string externalIdentifier);
	}
}
