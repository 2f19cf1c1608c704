using System;
using System.Linq;
using System.Runtime.Serialization;
using Lanlafen.Core;
using Lanlafen.Orm;
using Lanlafen.Orm.Validation;
using Lanlafen.Orm.Weaving;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	/// <summary>
	/// Сигнал
	/// </summary>
	[HierarchyRoot]
  [EntityType]
  public class SignalEntity : DORSANEXDomainObject
  {
    /// <summary>
    /// Признак активности сигнала
    /// </summary>
    [Field]
    [NotNullConstraint]
    public bool Enabled
    {
      get { return GetFieldValue<bool>(nameof(Enabled)); }
      set { SetFieldValue(nameof(Enabled), value); }
    }

    /// <summary>
    /// Признак записи логов срабатывания сигнала в БД
    /// </summary>
    [Field]
    [NotNullConstraint]
    public bool LogToDatabase
    {
      get { return GetFieldValue<bool>(nameof(LogToDatabase)); }
      set { SetFieldValue(nameof(LogToDatabase), value); }
    }

    /// <summary>
    /// Наименование сигнала
    /// </summary>
    [Field]
    [NotNullOrEmptyConstraint]
    public string Name
    {
      get { return GetFieldValue<string>(nameof(Name)); }
      set { SetFieldValue(nameof(Name), value); }
    }

    /// <summary>
    /// Описание сигнала
    /// </summary>
    [Field]
    public string Description
    {
      get { return GetFieldValue<string>(nameof(Description)); }
      set { SetFieldValue(nameof(Description), value); }
    }

    /// <summary>
    /// Ссылки на подразделения для которых работает сигнал
    /// </summary>
    [Field]
    public EntitySet<DORSANEXDepartment> Departments
    {
      // This association carries no removal attribute, so it follows the ORM's default removal
      // behaviour.
      get { return GetFieldValue<EntitySet<DORSANEXDepartment>>(nameof(Departments)); }
      private set { SetFieldValue(nameof(Departments), value); }
    }

    /// <summary>
    /// Ссылки на оборудования для которых работает сигнал
    /// </summary>
    [Field]
    [Orm.Association(OnTargetRemove = OnRemoveAction.Cascade)]
    public EntitySet<Equipment> Equipment
    {
      // A referenced equipment item that is removed leaves this set.
      get { return GetFieldValue<EntitySet<Equipment>>(nameof(Equipment)); }
      private set { SetFieldValue(nameof(Equipment), value); }
    }

    /// <summary>
    /// Календарно - временные периоды работы сигнала
    /// </summary>
    [Field]
    [Association(PairTo = nameof(SignalTimePeriodEntity.SignalEntity), OnOwnerRemove = OnRemoveAction.Clear, OnTargetRemove = OnRemoveAction.Cascade)]
    public EntitySet<SignalTimePeriodEntity> TimePeriods
    {
      get { return GetFieldValue<EntitySet<SignalTimePeriodEntity>>(nameof(TimePeriods)); }
      private set { SetFieldValue(nameof(TimePeriods), value); }
    }

    /// <summary>
    /// Группы фильтров сигнала по записям журнала.
    /// </summary>
    [Field]
    [Association(PairTo = nameof(SignalTriggerEntity.SignalEntity), OnOwnerRemove = OnRemoveAction.Clear, OnTargetRemove = OnRemoveAction.Cascade)]
    public EntitySet<SignalTriggerEntity> Triggers
    {
      // These triggers fire on journal records that match their rule group. Triggers that fire on
      // a time interval are held separately in TimeTriggers.
      get { return GetFieldValue<EntitySet<SignalTriggerEntity>>(nameof(Triggers)); }
      private set { SetFieldValue(nameof(Triggers), value); }
    }

    /// <summary>
    /// Триггеры каждые n времени
    /// </summary>
    [Field]
    [Association(PairTo = nameof(TimeTriggerEntity.SignalEntity), OnOwnerRemove = OnRemoveAction.Clear, OnTargetRemove = OnRemoveAction.Cascade)]
    public EntitySet<TimeTriggerEntity> TimeTriggers
    {
      get { return GetFieldValue<EntitySet<TimeTriggerEntity>>(nameof(TimeTriggers)); }
      private set { SetFieldValue(nameof(TimeTriggers), value); }
    }

    /// <summary>
    /// Ссылки на NotificationSignalHandlers
    /// Для правильной валидации конфигурации.
    /// </summary>
    [Field]
    [Association(PairTo = nameof(NotificationSignalHandler.Signal), OnOwnerRemove = OnRemoveAction.Clear, OnTargetRemove = OnRemoveAction.Cascade)]
    public EntitySet<NotificationSignalHandler> NotificationHandlers
    {
      get { return GetFieldValue<EntitySet<NotificationSignalHandler>>(nameof(NotificationHandlers)); }
      private set { SetFieldValue(nameof(NotificationHandlers), value); }
    }

    /// <summary>
    /// Период после срабатывания сигнала, когда сработавшие события игнорируются.
    /// </summary>
    [Field]
    public TimeSpan RepeatTimeout
    {
      // Repeated firings within this span after a firing are ignored. RepeatNotifications decides
      // whether notifications are still sent for such repeats.
      get { return GetFieldValue<TimeSpan>(nameof(RepeatTimeout)); }
      set { SetFieldValue(nameof(RepeatTimeout), value); }
    }

    /// <summary>
    /// Признак необходимости уведомлений о повторных срабатываниях
    /// </summary>
    [Field]
    public bool RepeatNotifications
    {
      get { return GetFieldValue<bool>(nameof(RepeatNotifications)); }
      set { SetFieldValue(nameof(RepeatNotifications), value); }
    }

    /// <summary>
    /// Создает объект класса <see cref="SignalEntity"/>
    /// </summary>
    public SignalEntity()
    {
      try
      {
        Initialize(typeof(SignalEntity));
      }
      catch (Exception e)
      {
        InitializationError(typeof(SignalEntity), e);
        throw;
      }
    }

    /// <summary>
    /// Создает объект класса <see cref="SignalEntity"/>
    /// </summary>
    public SignalEntity(SignalDto signalDto)
    {
      try
      {
        // Update runs before Initialize so that constraints such as NotNullOrEmpty on Name see the
        // values taken from the DTO.
        Update(signalDto);
        Initialize(typeof(SignalEntity));
      }
      catch (Exception e)
      {
        InitializationError(typeof(SignalEntity), e);
        throw;
      }
    }

    /// <summary>
    /// Записывает в себя информацию из транспортного сигнала.
    /// Очищает свойство коллекций подразделений, оборудований.
    /// </summary>
    public void Update(SignalDto signalDto)
    {
      // Update copies only the scalar fields and the scope. Time periods, triggers and
      // notification handlers are not changed here.
      Enabled = signalDto.Enabled;
      LogToDatabase = signalDto.LogToDatabase;
      Name = signalDto.Name;
      Description = signalDto.Description;
      RepeatTimeout = signalDto.RepeatTimeout;
      RepeatNotifications = signalDto.RepeatNotifications;
      // Departments are replaced wholesale: the set is cleared, then refilled with the rows whose
      // ids appear in the DTO. Ids with no matching row are dropped, and a duplicated id yields a
      // single entry, because each row is returned once.
      Departments.Clear();
      foreach (DORSANEXDepartment dorsanexDepartment in Query.All<DORSANEXDepartment>().Where(d => signalDto.Departments.Contains(d.Id)))  
        Departments.Add(dorsanexDepartment);
      
      // Equipment is replaced in the same way as departments: cleared first, then refilled only
      // from rows that exist.
      Equipment.Clear();
      foreach (Equipment eq in Query.All<Equipment>().Where(e => signalDto.Equipment.Contains(e.Id)))  
        Equipment.Add(eq);
    }

    #region serialization

    /// <summary>
    /// Serialization constructor
    /// </summary>
    protected SignalEntity(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }

    #endregion

    #region deserialization factory

    private static SignalEntity CreateObject(SerializationInfo p0, StreamingContext p1)
    {
      return new SignalEntity(p0, p1);
    }

    #endregion

    #region session aware constructor

    /// <summary>
    /// Constructor for activation.
    /// </summary>
    protected SignalEntity(Session p0, EntityState p1)
      : base(p0, p1)
    {
    }

    #endregion

    #region activation factory

    private static SignalEntity CreateObject(Session p0, EntityState p1)
    {
      return new SignalEntity(p0, p1);
    }

    #endregion
  }
}
