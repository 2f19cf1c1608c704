/*
 * Carries a schedule's identifier together with the structural unit that owns it.
 */
using JetBrains.Annotations;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[UsedImplicitly]
public class ScheduleModel
{
    public required long Id { get; init; }

    public required StructuralUnitModel Owner { get; init; }
}
