/*
 * Turns period records from the job service into Gantt segment arrays for maintenance, innovation
 * and adjustment bars, for a list of equipment ids and a time window. Each public method makes one
 * call to the injected job service, maps each returned record through a private factory, and
 * returns the result as an array. The job service set in the constructor is the only state.
 */
using System;
using System.Linq;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs
{
    public class MaintenanceGanttDataSource : IMaintenanceGanttDataSource
    {
        private readonly IJobService jobService;
        public MaintenanceGanttSegment[] GetManyMaintenance(long[] equipmentIdList, DateTimeOffset start, DateTimeOffset end)
        {
            // ToArray runs the query and the mapping before the method returns, so callers get a
            // fixed array rather than a lazy sequence.
            return jobService
                .GetRunningMaintenancePeriods(equipmentIdList, start, end)
                .Select(CreateMaintenanceGanttSegment)
                .ToArray();
        }
        public InnovationGanttSegment[] GetManyInnovation(long[] equipmentIdList, DateTimeOffset start, DateTimeOffset end)
        {
            return jobService
                .GetRunningInnovationPeriods(equipmentIdList, start, end)
                .Select(CreateInnovationGanttSegment)
                .ToArray();
        }
        /// <summary>
        /// Adjustments have no service call of their own; they are production periods filtered by
        /// ProductionType.Adjustment.
        /// </summary>
        public AdjustmentGanttSegment[] GetManyAdjustments(long[] equipmentIdList, DateTimeOffset start, DateTimeOffset end)
        {
            return jobService
                .GetRunningProductionPeriods(equipmentIdList, start, end, ProductionType.Adjustment)
                .Select(CreateAdjustmentGanttSegment)
                .ToArray();
        }
        private MaintenanceGanttSegment CreateMaintenanceGanttSegment(StartedMaintenancePeriodDto dto)
        {

            return new MaintenanceGanttSegment
            {
                EquipmentId = dto.EquipmentId,
                Id = dto.Id,
                Start = dto.StartTime,
                End = dto.EndTimeActual,
                Type = dto.Type,
                Cause = dto.Cause
            };
        }
        private InnovationGanttSegment CreateInnovationGanttSegment(StartedInnovationPeriodDto dto)
        {

            // Innovation segments copy Cause but have no Type.
            return new InnovationGanttSegment
            {
                EquipmentId = dto.EquipmentId,
                Id = dto.Id,
                Start = dto.StartTime,
                End = dto.EndTimeActual,
                Cause = dto.Cause
            };
        }
        private AdjustmentGanttSegment CreateAdjustmentGanttSegment(StartedProductionPeriodDto dto)
        {
            // Adjustment segments carry only identity and timing, with no Type or Cause.
            return new AdjustmentGanttSegment
            {
                EquipmentId = dto.EquipmentId,
                Id = dto.Id,
                Start = dto.StartTime,
                End = dto.EndTimeActual,
            };
        }
        public MaintenanceGanttDataSource(IJobService jobService)
        {
            this.jobService = jobService;
        }
    }
}
