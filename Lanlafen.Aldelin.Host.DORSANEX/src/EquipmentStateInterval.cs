using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Модель хранения состояния оборудования
/// </summary>
public class EquipmentStateInterval
{
  /// <summary>
  /// Ид
  /// </summary>
  public long EquipmentStateRecordId { get; }

  /// <summary>
  /// Состояние
  /// </summary>
  public MachineStateType State { get; }

  /// <summary>
  /// Фактическое начало
  /// </summary>
  public DateTimeOffset RealFrom { get; }

  /// <summary>
  /// Начальная дата
  /// </summary>
  public DateTimeOffset From { get; set; }

  /// <summary>
  /// Конечная дата
  /// </summary>
  public DateTimeOffset? To { get; set; }

  /// <summary>
  /// From starts equal to RealFrom. Only RecalculateStateSummaryDurations moves From forward to the
  /// window start.
  /// </summary>
  public EquipmentStateInterval(EquipmentStateRecordModel model)
  {
    EquipmentStateRecordId = model.Id;
    State = model.Type;
    RealFrom = model.StartDate;
    From = model.StartDate;
    To = model.EndDate;
  }
}
