using System;
using System.Runtime.Serialization;
using Lanlafen.Orm;
using Lanlafen.Orm.Weaving;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Триггер сигнала, срабатывающий каждые n тиков в заданном диапазоне
  /// </summary>
  [HierarchyRoot]
  [EntityType]
  public class TimeTriggerEntity : DORSANEXDomainObject
  {
    /// <summary>
    /// Сигнал данного триггера
    /// </summary>
    [Field]
    public SignalEntity SignalEntity
    {
      get { return GetFieldValue<SignalEntity>("SignalEntity"); }
      private set { SetFieldValue("SignalEntity", value); }
    }

    /// <summary>
    /// Название триггера
    /// </summary>
    [Field]
    public string Name
    {
      get { return GetFieldValue<string>("Name"); }
      set { SetFieldValue("Name", value); }
    }

    /// <summary>
    /// Начальная дата и время триггера
    /// </summary>
    [Field]
    public DateTimeOffset StartTimeStamp
    {
      // Unlike the time periods, this timestamp keeps its offset, so it marks a fixed instant.
      get { return GetFieldValue<DateTimeOffset>("StartTimeStamp"); }
      private set { SetFieldValue("StartTimeStamp", value); }
    }

    /// <summary>
    /// Интервал срабатывания
    /// </summary>
    [Field]
    public int Interval
    {
      // The interval is a count of RepeatType units. No range check is applied here, so zero and
      // negative values are stored as given.
      get { return GetFieldValue<int>("Interval"); }
      set { SetFieldValue("Interval", value); }
    }

    /// <summary>
    /// Тип времени интервала
    /// </summary>
    [Field]
    public PeriodRepeatType RepeatType
    {
      get { return GetFieldValue<PeriodRepeatType>("RepeatType"); }
      set { SetFieldValue("RepeatType", value); }
    }

    /// <summary>
    /// SignalEntity is not set by this constructor; the trigger is tied to a signal only through
    /// the paired TimeTriggers collection.
    /// </summary>
    public TimeTriggerEntity(TimeTriggerDto dto)
    {
      try
      {
        Update(dto);
        Initialize(typeof(TimeTriggerEntity));
      }
      catch (Exception e)
      {
        InitializationError(typeof(TimeTriggerEntity), e);
        throw;
      }
    }

    /// <summary>
    /// Обновляет свойства объекта данными из экземпляра dto
    /// </summary>
    public void Update(TimeTriggerDto dto)
    {
      // Update copies all four fields from the DTO without any checks, and it does not touch
      // SignalEntity.
      Name = dto.Name;
      StartTimeStamp = dto.StartTimeStamp;
      RepeatType = dto.RepeatType;
      Interval = dto.Interval;
    }

    #region serialization

    /// <summary>
    /// Serialization constructor
    /// </summary>
    protected TimeTriggerEntity(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }

    #endregion

    #region deserialization factory

    private static TimeTriggerEntity CreateObject(SerializationInfo p0, StreamingContext p1)
    {
      return new TimeTriggerEntity(p0, p1);
    }

    #endregion

    #region session aware constructor

    /// <summary>
    /// Constructor for activation.
    /// </summary>
    protected TimeTriggerEntity(Session p0, EntityState p1)
      : base(p0, p1)
    {
    }

    #endregion

    #region activation factory

    private static TimeTriggerEntity CreateObject(Session p0, EntityState p1)
    {
      return new TimeTriggerEntity(p0, p1);
    }

    #endregion
  }
}
