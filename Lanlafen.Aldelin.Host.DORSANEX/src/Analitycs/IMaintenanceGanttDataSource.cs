
/*
 * Returns maintenance, innovation and adjustment Gantt segments for many equipment ids within a
 * start–end window, each kind as its own array.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs
{
    public interface IMaintenanceGanttDataSource
    {
        MaintenanceGanttSegment[] GetManyMaintenance(long[] equipmentIdList, DateTimeOffset start, DateTimeOffset end);

        InnovationGanttSegment[] GetManyInnovation(long[] equipmentIdList, DateTimeOffset start, DateTimeOffset end);

        AdjustmentGanttSegment[] GetManyAdjustments(long[] equipmentIdList, DateTimeOffset start, DateTimeOffset end);
    }
}
