/*
 * Wraps a sub-program record as an event-log model that adds the sub-program name to the fields
 * kept by EventLogBaseAbstractModel. It can be built from the raw fields or from a
 * SubProgramRecord, and Clone copies every field into a new instance.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Модель записи о подпрограмме программы.
  /// </summary>
  public class SubProgramRecordModel: EventLogBaseAbstractModel, ICloneable
  {
    /// <summary>
    /// Наименование подпрограммы.
    /// </summary>
    public string SubProgram { get; private set; }

    /// <inheritdoc/>
    public override string EventLogId
    {
      // Every instance reports the same fixed event-log id, and the empty internal setter silently
      // drops any value assigned to it.
      get => "SubProgramRecordModel";
      internal set { }
    }

    /// <inheritdoc cref="ICloneable"/>
    public object Clone() => new SubProgramRecordModel(Id, DriverIdentifier, DriverStateIdentifier, Number, StartDate, EndDate, SubProgram);

    /// <inheritdoc cref="SubProgramRecordModel"/>
    public SubProgramRecordModel(long id, Guid driverIdentifier, Guid driverStateIdentifier, int number,
      DateTimeOffset startDate, DateTimeOffset? endDate, string subProgram)
      : base(id, driverIdentifier, driverStateIdentifier, number, startDate, endDate)
    {
      SubProgram = subProgram;
    }

    /// <inheritdoc cref="SubProgramRecordModel"/>
    public SubProgramRecordModel(SubProgramRecord record)
      : this(record.Id, record.DriverIdentifier, record.DriverStateIdentifier, record.Number, record.StartDate, record.EndDate, record.SubProgram)
    {}
  }
}
