/*
 * A schedule action raised when a structural unit changes schedule. The inherited ScheduleId holds
 * the new schedule id, and OldSchedule holds the previous one.
 */
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class StructuralUnitScheduleChanged : ScheduleActionDto
{
    public IStructuralUnit StructuralUnit { get; }

    public long OldSchedule { get; }

    public StructuralUnitScheduleChanged(IStructuralUnit unit, long oldSchedule,
        long newSchedule)
        : base(newSchedule)
    {
        StructuralUnit = unit;
        OldSchedule = oldSchedule;
    }
}
