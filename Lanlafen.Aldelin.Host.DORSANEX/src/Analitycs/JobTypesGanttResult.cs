using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs
{
  /// <summary>
  /// Расширенный результат работ для Diagram2Service
  /// </summary>
  [JsonExcludeTypeInfo]
  public class JobTypesGanttResult
  {
    /// <summary>
    /// Идентификатор оборудования.
    /// </summary>
    public long EquipmentId { get; set; }

    /// <summary>
    /// Обслуживания оборудования.
    /// </summary>
    public MaintenanceGanttSegment[] MaintenanceGanttSegments { get; set; } = null!;

    /// <summary>
    /// Заблокирования оборудования.
    /// </summary>
    public InnovationGanttSegment[] InnovationGanttSegments { get; set; } = null!;

    /// <summary>
    /// Наладки оборудования.
    /// </summary>
    public AdjustmentGanttSegment[] AdjustmentGanttSegments { get; set; } = null!;
  }

  /// <summary>
  /// Расширенный результат работ для Diagram2Service с состояниями активности.
  /// </summary>
  [JsonExcludeTypeInfo]
  public class EquipmentSummaryWithStateCoverTypesGanttResult : JobTypesGanttResult
  {
    /// <summary>
    /// Блоки задания на которые наложены состояния активности.
    /// </summary>
    public EquipmentSummaryGanttSegment[] EquipmentSummaryGanttSegments { get; set; } = null!;
  }

  /// <summary>
  /// Расширенный результат работ для Diagram2Service с расширенными состояниями активности за смен со станком,видом работ,подразделением, направлением.
  /// </summary>
  [JsonExcludeTypeInfo]
  public class ExtendedWorkCenterSummaryWithStateCoverTypesGanttResult : JobTypesGanttResult
  {
    /// <summary>
    /// Блоки задания на которые наложены состояния активности.
    /// </summary>
    public WorkCenterSummaryWithProcessingProgramGanttSegment[] EquipmentSummaryGanttSegments { get; set; } = null!;
  }
}
