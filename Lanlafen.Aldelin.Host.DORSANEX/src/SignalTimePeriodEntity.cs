/*
 * Stores one calendar and time window for a signal. The window is made of a day-of-week mask,
 * start and end times, and an all-day flag. Both public constructors run Initialize, and the DTO
 * constructor first copies values through Update. Update can be called again later to overwrite an
 * existing period. Its owning SignalEntity is the inverse end of SignalEntity.TimePeriods, and
 * stored rows come back through the CreateObject factories.
 */
using System;
using System.Runtime.Serialization;
using Lanlafen.Orm;
using Lanlafen.Orm.Weaving;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Календарно-временной период
  /// </summary>
	[HierarchyRoot]
  [EntityType]
  public class SignalTimePeriodEntity : DORSANEXDomainObject
  {
    /// <summary>
    /// Ссылка на сигнал
    /// </summary>
    [Field]
    public SignalEntity SignalEntity
    {
      // The setter is private because SignalEntity.TimePeriods is paired to this property. The
      // link is set from the signal's side of the association.
      get { return GetFieldValue<SignalEntity>("SignalEntity"); }
      private set { SetFieldValue("SignalEntity", value); }
    }
    
    /// <summary>
    /// Битовая маска дней недели
    /// </summary>
    [Field]
    public int DaysOfWeek
    {
      // Holds the days of the week as bits in one int, copied from the DTO as is. No bit layout is
      // checked here.
      get { return GetFieldValue<int>("DaysOfWeek"); }
      set { SetFieldValue("DaysOfWeek", value); }
    }

    /// <summary>
    /// Время начала
    /// </summary>
    [Field]
    public DateTime StartTime
    {
      get { return GetFieldValue<DateTime>("StartTime"); }
      set { SetFieldValue("StartTime", value); }
    }

    /// <summary>
    /// Время окончания
    /// </summary>
    [Field]
    public DateTime EndTime
    {
      get { return GetFieldValue<DateTime>("EndTime"); }
      set { SetFieldValue("EndTime", value); }
    }

    /// <summary>
    /// Признак "весь день"
    /// </summary>
    [Field]
    public bool AllDay
    {
      get { return GetFieldValue<bool>("AllDay"); }
      set { SetFieldValue("AllDay", value); }
    }

    /// <summary>
    /// Creates an empty period whose fields keep their defaults until they are set through the
    /// public setters or Update.
    /// </summary>
    public SignalTimePeriodEntity()
    {
      try
      {
        Initialize(typeof(SignalTimePeriodEntity));
      }
      catch (Exception e)
      {
        InitializationError(typeof(SignalTimePeriodEntity), e);
        throw;
      }
    }
    
    /// <summary>
    /// Update runs before Initialize, so the copied values are in place when initialization runs.
    /// </summary>
    public SignalTimePeriodEntity(SignalTimePeriodDto signalTimePeriodDto)
    {
      try
      {
        Update(signalTimePeriodDto);
        Initialize(typeof(SignalTimePeriodEntity));
      }
      catch (Exception e)
      {
        InitializationError(typeof(SignalTimePeriodEntity), e);
        throw;
      }
    }

    /// <summary>
    /// Записывает в себя информацию из транспортного календарно временного периода.
    /// </summary>
    public void Update(SignalTimePeriodDto signalTimePeriodDto)
    {
      // Update overwrites all four fields and does not change the owning signal.
      DaysOfWeek = signalTimePeriodDto.DaysOfWeek;
      // The start and end values are taken through the DateTime property of the DTO values,
      // because the entity fields are plain DateTime.
      StartTime = signalTimePeriodDto.StartTime.DateTime;
      EndTime = signalTimePeriodDto.EndTime.DateTime;
      AllDay = signalTimePeriodDto.AllDay;
    }

    #region serialization

    /// <summary>
    /// Serialization constructor
    /// </summary>
    protected SignalTimePeriodEntity(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }

    #endregion

    #region deserialization factory

    /// <summary>
    /// Rebuilds the entity from serialized data through the protected serialization constructor.
    /// </summary>
    private static SignalTimePeriodEntity CreateObject(SerializationInfo p0, StreamingContext p1)
    {
      return new SignalTimePeriodEntity(p0, p1);
    }

    #endregion

    #region session aware constructor

    /// <summary>
    /// Constructor for activation.
    /// </summary>
    protected SignalTimePeriodEntity(Session p0, EntityState p1)
      : base(p0, p1)
    {
    }

    #endregion

    #region activation factory

    /// <summary>
    /// Activates a stored period inside a Session from its EntityState, without running Update.
    /// </summary>
    private static SignalTimePeriodEntity CreateObject(Session p0, EntityState p1)
    {
      return new SignalTimePeriodEntity(p0, p1);
    }

    #endregion
  }
}
