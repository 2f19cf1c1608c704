/*
 * Shift-closed event. Its only constructor takes all three values, so the class has no
 * parameterless constructor.
 */
using System;

namespace Lanlafen.DORSANEX.Host.Contracts;

public class PersonalShiftsClosed : PersonalShiftBaseAction
{
    public PersonalShiftsClosed(
        long employeeId,
        long[] equipmentIds,
        DateTimeOffset timeStamp) : base(employeeId, equipmentIds, timeStamp)
    {
    }
}
