using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs
{
  /// <summary>
  /// Сегмент загрузки управляющей программы для диаграммы Ганта.
  /// </summary>
  [JsonExcludeTypeInfo]
  public class UploadProgramGanttSegment : GanttSegment
  {
    /// <summary>
    /// Версия управляющей программы.
    /// </summary>
    public VersionOfControlProgramModel VersionOfControlProgram { get; internal set; } = null!;

    /// <summary>
    /// ФИО.
    /// </summary>
    public string? UserName { get; internal set; }

    /// <summary>
    /// Признак актива.
    /// </summary>
    public bool IsActivated { get; private set; }

    /// <summary>
    /// Признак принятия. Является устаревшим полем, всегда равно true.
    /// </summary>
    public bool IsAccepted { get; private set; }

    /// <summary>
    /// Имя оборудования.
    /// </summary>
    public Guid DriverIdentifier { get; set; }

    /// <summary>
    /// Builds a single-moment segment from a control program event: Start is the record's TimeStamp
    /// and End stays null.
    /// </summary>
    public UploadProgramGanttSegment(ControlProgramEventRecordModel record)
    {
      Id = record.Id;
      VersionOfControlProgram = record.VersionOfControlProgram;
      DriverIdentifier = record.DriverIdentifier;
      Start = record.TimeStamp;
      // Reads record.User without a null check, so every record passed in must carry a user.
      UserName = record.User.DisplayName;
      // These two flags have private setters, so only this constructor assigns them.
      IsActivated = record.IsActivated;
      IsAccepted = record.IsAccepted;
    }
  }
}
