using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs
{
  /// <summary>
  /// Сегмент сигнала для диаграммы Ганта.
  /// </summary>
  [JsonExcludeTypeInfo]
  public class SignalGanttSegment : GanttSegment
  {
    /// <summary>
    /// Имя оборудования
    /// </summary>
    public Guid DriverIdentifier { get; set; }

    /// <summary>
    /// Имя сигнала
    /// </summary>
    public string? Name { get; set; }

    /// <summary>
    /// Описание сигнала
    /// </summary>
    public string? Description { get; set; }

    /// <summary>
    /// Builds a single-moment segment from a signal record: only Start is taken, from the record's
    /// Date, so End stays null.
    /// </summary>
    public SignalGanttSegment(SignalRecordModel record)
    {
      Id = record.Id;
      DriverIdentifier = record.DriverIdentifier;
      Start = record.Date;
      Name = record.Name;
      Description = record.Description;
    }
  }
}
