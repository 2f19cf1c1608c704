using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs
{
  /// <summary>
  /// Расширенный сегмент для отображения данных по операции со стран по смене,виду работ,подразделению,направлению.
  /// </summary>
  [JsonExcludeTypeInfo]
  public class WorkCenterSummaryWithProcessingProgramGanttSegment : EquipmentSummaryGanttSegment
  {
    /// <summary>
    /// Идентификатор сегмента.
    /// </summary>
    public long RecordId { get; set; }

    /// <summary>
    /// Дата и время начала операции.
    /// </summary>
    public DateTimeOffset RecordStartDate { get; set; }

    /// <summary>
    /// Дата и время окончания операции.
    /// </summary>
    public DateTimeOffset? RecordEndDate { get; set; }

    /// <summary>
    /// Информация о станке, которая отображается при наведении на станок или перед открытием вида Оборудование-Состояние.
    /// </summary>
    public WorkCenterSummaryProcessingProgram? ProcessingProgram { get; set; }
  }
}
