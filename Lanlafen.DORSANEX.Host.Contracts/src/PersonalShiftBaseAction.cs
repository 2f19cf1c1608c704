/*
 * Abstract base for shift events that name an employee, the equipment ids and a time stamp.
 */
using System;

namespace Lanlafen.DORSANEX.Host.Contracts;

public abstract class PersonalShiftBaseAction
{
    public long EmployeeId { get; set; }
    public long[] EquipmentIds { get; set; }
    public DateTimeOffset TimeStamp { get; set; }

    protected PersonalShiftBaseAction()
    {
    }

    /// <summary>
    /// Stores the given array by reference, so later changes to that array show through.
    /// </summary>
    protected PersonalShiftBaseAction(
        long employeeId,
        long[] equipmentIds,
        DateTimeOffset timeStamp)
    {
        EmployeeId = employeeId;
        EquipmentIds = equipmentIds;
        TimeStamp = timeStamp;
    }
}
