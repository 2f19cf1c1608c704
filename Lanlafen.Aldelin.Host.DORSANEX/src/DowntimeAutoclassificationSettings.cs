using System;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Настройки авторазнесения простоев. Всегда одна на развертывание
  /// </summary>
  [HierarchyRoot]
  public class DowntimeAutoclassificationSettings : DORSANEXDomainObject
  {
    /// <summary>
    /// владелец (по умолчанию Id DORSANEXConfiguration)
    /// </summary>
    [Field(Nullable = false)]
    public long OwnerId
    {
      get { return GetFieldValue<long>(nameof(OwnerId)); }
      set { SetFieldValue(nameof(OwnerId), value); }
    }

    /// <summary>
    /// Разносить ли простои на основе сменного задания
    /// </summary>
    [Field]
    public bool SplitDowntimeReasonsBySchedule
    {
      get { return GetFieldValue<bool>(nameof(SplitDowntimeReasonsBySchedule)); }
      set { SetFieldValue(nameof(SplitDowntimeReasonsBySchedule), value); }
    }

    /// <summary>
    /// Автоматическая расстановка причин простоев на основе MES данных.
    /// </summary>
    [Field]
    public bool AutoclassifyDowntimeReasonsBySchedule
    {
      get { return GetFieldValue<bool>(nameof(AutoclassifyDowntimeReasonsBySchedule)); }
      set { SetFieldValue(nameof(AutoclassifyDowntimeReasonsBySchedule), value); }
    }

    /// <summary>
    /// Авто-разнесение плановых простоев, для которых была создана задача на обслуживание
    /// </summary>
    [Field]
    public bool AutoclassifyDowntimesDuringMaintenanceJob
    {
      get { return GetFieldValue<bool>(nameof(AutoclassifyDowntimesDuringMaintenanceJob)); }
      set { SetFieldValue(nameof(AutoclassifyDowntimesDuringMaintenanceJob), value); }
    }

    /// <summary>
    /// Авто-разнесение плановых простоев для которых была создана задача на наладку
    /// </summary>
    [Field]
    public bool AutoclassifyDowntimesDuringAdjustmentJob
    {
      get { return GetFieldValue<bool>(nameof(AutoclassifyDowntimesDuringAdjustmentJob)); }
      set { SetFieldValue(nameof(AutoclassifyDowntimesDuringAdjustmentJob), value); }
    }

    /// <summary>
    /// Авто-разнесение плановых простоев для которых была создана задача на опытную обрез
    /// </summary>
    [Field]
    public bool AutoclassifyDowntimesDuringInnovationJob
    {
      get { return GetFieldValue<bool>(nameof(AutoclassifyDowntimesDuringInnovationJob)); }
      set { SetFieldValue(nameof(AutoclassifyDowntimesDuringInnovationJob), value); }
    }

    /// <summary>
    /// Авторазносить короткие простои
    /// </summary>
    [Field]
    public bool AutoclassifyShortDowntimes
    {
      // Turns on automatic classification of downtimes no longer than ShortDowntimeDuration.
      get { return GetFieldValue<bool>(nameof(AutoclassifyShortDowntimes)); }
      set { SetFieldValue(nameof(AutoclassifyShortDowntimes), value); }
    }

    /// <summary>
    /// Продолжительность короткого простоя
    /// </summary>
    [Field]
    public TimeSpan ShortDowntimeDuration
    {
      // Threshold for AutoclassifyShortDowntimes; while it is TimeSpan.Zero the flag has no length
      // to compare against.
      get { return GetFieldValue<TimeSpan>(nameof(ShortDowntimeDuration)); }
      set { SetFieldValue(nameof(ShortDowntimeDuration), value); }
    }

    /// <summary>
    /// Игнорировать короткие простои в ленте Оператора
    /// </summary>
    [Field]
    public bool IgnoreShortDowntimesInOperator
    {
      // Kept apart from AutoclassifyShortDowntimes, so the operator feed can hide short downtimes
      // with its own threshold.
      get { return GetFieldValue<bool>(nameof(IgnoreShortDowntimesInOperator)); }
      set { SetFieldValue(nameof(IgnoreShortDowntimesInOperator), value); }
    }

    /// <summary>
    /// Короткий простой в ленте Оператора
    /// </summary>
    [Field]
    public TimeSpan ShortDowntimeDurationInOperator
    {
      // Threshold used with IgnoreShortDowntimesInOperator, separate from ShortDowntimeDuration;
      // the two can differ.
      get { return GetFieldValue<TimeSpan>(nameof(ShortDowntimeDurationInOperator)); }
      set { SetFieldValue(nameof(ShortDowntimeDurationInOperator), value); }
    }

    /// <summary>
    /// Разносить плановые простои
    /// </summary>
    [Obsolete("Do not use")]
    [Field]
    public bool AutoclassifyPlannedDowntimes
    {
      // Still mapped as a field, so removing it changes the stored schema.
      get { return GetFieldValue<bool>(nameof(AutoclassifyPlannedDowntimes)); }
      set { SetFieldValue(nameof(AutoclassifyPlannedDowntimes), value); }
    }


    /// <summary>
    /// Использовать системную причину простоя для аварийного останова
    /// </summary>
    [Field]
    public bool UseDowntimeClassificationForEmergencyStop
    {
      get { return GetFieldValue<bool>(nameof(UseDowntimeClassificationForEmergencyStop)); }
      set { SetFieldValue(nameof(UseDowntimeClassificationForEmergencyStop), value); }
    }

    /// <summary>
    /// Авторазносить аварийные остановы
    /// </summary>
    [Field]
    public bool AutoclassifyShortEmergencyStops
    {
      // Applies together with UseDowntimeClassificationForEmergencyStop, using
      // ShortEmergencyStopDuration as its limit.
      get { return GetFieldValue<bool>(nameof(AutoclassifyShortEmergencyStops)); }
      set { SetFieldValue(nameof(AutoclassifyShortEmergencyStops), value); }
    }

    /// <summary>
    /// Продолжительность аварийного останова
    /// </summary>
    [Field]
    public TimeSpan ShortEmergencyStopDuration
    {
      get { return GetFieldValue<TimeSpan>(nameof(ShortEmergencyStopDuration)); }
      set { SetFieldValue(nameof(ShortEmergencyStopDuration), value); }
    }

    /// <summary>
    /// Авторазносить простои типа Наладка
    /// </summary>
    [Field]
    public bool UseDowntimeClassificationForAdjustment
    {
      get { return GetFieldValue<bool>(nameof(UseDowntimeClassificationForAdjustment)); }
      set { SetFieldValue(nameof(UseDowntimeClassificationForAdjustment), value); }
    }

    /// <summary>
    /// Авторазносить короткие простои типа Наладка
    /// </summary>
    [Field]
    public bool AutoclassifyShortAdjustments
    {
      // Applies together with UseDowntimeClassificationForAdjustment, using
      // ShortAdjustmentDuration as its limit.
      get { return GetFieldValue<bool>(nameof(AutoclassifyShortAdjustments)); }
      set { SetFieldValue(nameof(AutoclassifyShortAdjustments), value); }
    }

    /// <summary>
    /// Продолжительность короткого простоя типа Наладка
    /// </summary>
    [Field]
    public TimeSpan ShortAdjustmentDuration
    {
      get { return GetFieldValue<TimeSpan>(nameof(ShortAdjustmentDuration)); }
      set { SetFieldValue(nameof(ShortAdjustmentDuration), value); }
    }

    /// <summary>
    /// Использовать системную причину простоя для для неопределенных простоев
    /// </summary>
    [Field]
    public bool UseDowntimeClassificationForUndefined
    {
      get { return GetFieldValue<bool>(nameof(UseDowntimeClassificationForUndefined)); }
      set { SetFieldValue(nameof(UseDowntimeClassificationForUndefined), value); }
    }

    /// <summary>
    /// Авторазносить неопределенные короткие простои
    /// </summary>
    [Field]
    public bool AutoclassifyShortUndefined
    {
      // Applies together with UseDowntimeClassificationForUndefined, using ShortUndefinedDuration
      // as its limit.
      get { return GetFieldValue<bool>(nameof(AutoclassifyShortUndefined)); }
      set { SetFieldValue(nameof(AutoclassifyShortUndefined), value); }
    }

    /// <summary>
    /// Продолжительность неопределенного короткого простоя
    /// </summary>
    [Field]
    public TimeSpan ShortUndefinedDuration
    {
      get { return GetFieldValue<TimeSpan>(nameof(ShortUndefinedDuration)); }
      set { SetFieldValue(nameof(ShortUndefinedDuration), value); }
    }

    /// <summary>
    /// Only OwnerId is set; every flag starts false and every duration starts as TimeSpan.Zero
    /// until configured.
    /// </summary>
    public DowntimeAutoclassificationSettings(long ownerId)
    {
      OwnerId = ownerId;
    }
  }
}
