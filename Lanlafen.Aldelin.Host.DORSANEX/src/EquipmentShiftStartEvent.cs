/*
 * Represents one shift start for a single work center as a read-only event. The constructor stores
 * the work center, driver identifier, shift and timestamp, and the properties expose them next to
 * fixed values. GetFieldValue reads the same properties by name, so a property added to one must
 * be added to the other.
 */
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [Title("Title_EquipmentShiftStarted")]
  [ForSignal(Name = "EquipmentShiftStarted")]
  [MakeTriggerWork]
  public class EquipmentShiftStartEvent : ILighweightEventInfo
  {
    [Title("Title_Equipment")]
    public long WorkCenterId => workCenterId;

    [Title("Title_DriverIdentifier")]
    public Guid DriverIdentifier => driverIdentifier;

    [Title("Title_EventIdentifier")]
    public Guid DriverStateIdentifier => Guid.Empty;

    [Title("Title_TimeStamp")]
    public DateTimeOffset TimeStamp => timestamp;

    [Title("Title_StartTime")]
    public DateTimeOffset EventStartTime => timestamp;

    [Title("Title_EndTime")]
    public DateTimeOffset? EventEndTime => null;

    [Title("Title_Number")]
    public int Number => 0;

    [Title("Title_Class")]
    public DriverDeviceClass Class => DriverDeviceClass.Warn;

    [Title("Title_IsWorkingTime")]
    public bool IsWorkingTime => shift?.IsWorkingTime ?? false;

    [Title("Title_WorkShiftName")]
    public string ShiftName => shift?.Name ?? "";

    public EquipmentShiftStartEvent(long workCenterId, Guid driverIdentifier, ShiftNameModel shift, DateTimeOffset timestamp)
    {
      this.workCenterId = workCenterId;
      this.driverIdentifier = driverIdentifier;
      this.shift = shift;
      this.timestamp = timestamp;
    }

    public object GetFieldValue(string fieldName)
    {
      // Keys are the property names taken through nameof, so renaming a property changes the
      // accepted key. Any other name, null included, throws ArgumentOutOfRangeException.
      return fieldName switch
      {
        nameof(WorkCenterId) => WorkCenterId,
        nameof(DriverIdentifier) => DriverIdentifier,
        nameof(DriverStateIdentifier) => DriverStateIdentifier,
        nameof(TimeStamp) => TimeStamp,
        nameof(EventStartTime) => EventStartTime,
        nameof(EventEndTime) => EventEndTime,
        nameof(Number) => Number,
        nameof(Class) => Class,
        nameof(IsWorkingTime) => IsWorkingTime,
        nameof(ShiftName) => ShiftName,
        _ => throw new ArgumentOutOfRangeException(nameof(fieldName), fieldName, "Unknown field")
      };
    }

    private readonly Guid driverIdentifier;
    private readonly ShiftNameModel shift;
    private readonly DateTimeOffset timestamp;
    private readonly long workCenterId;
  }
}
