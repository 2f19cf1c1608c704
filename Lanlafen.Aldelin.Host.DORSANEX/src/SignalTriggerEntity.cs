/*
 * Stores one log-record trigger of a signal, which has a name, a timeout and a single root rule
 * group. The constructor and later edits both go through Update. Update checks the DTO, copies the
 * scalar fields, removes any existing rule group and builds a new one from the DTO. Building the
 * group runs RuleGroupEntity's recursive constructor, so the whole rule tree is created in one
 * call. The owning SignalEntity is the inverse end of SignalEntity.Triggers.
 */
using System;
using System.Runtime.Serialization;
using Lanlafen.Orm;
using Lanlafen.Orm.Weaving;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Триггер сигнала.
  /// </summary>
  [HierarchyRoot]
  [EntityType]
  public class SignalTriggerEntity : DORSANEXDomainObject
  {
    /// <summary>
    /// Наименование триггера сигнала
    /// </summary>
    [Field]
    public string Name
    {
      get { return GetFieldValue<string>("Name"); }
      private set { SetFieldValue("Name", value); }
    }

    /// <summary>
    /// Ссылка на Сигнал правил.
    /// </summary>
    [Field(LazyLoad = false)]
    public SignalEntity SignalEntity
    {
      // The owning signal is loaded together with the trigger rather than lazily. It can only be
      // set from the signal's Triggers collection.
      get { return GetFieldValue<SignalEntity>("SignalEntity"); }
      private set { SetFieldValue("SignalEntity", value); }
    }

    /// <summary>
    /// Таймаут срабатывания триггера.
    /// </summary>
    [Field]
    public TimeSpan Timeout
    {
      get { return GetFieldValue<TimeSpan>("Timeout"); }
      private set { SetFieldValue("Timeout", value); }
    }

    /// <summary>
    /// Группа правил.
    /// </summary>
    [Field(LazyLoad = false)]
    [Association(PairTo = nameof(RuleGroupEntity.SignalTrigger), OnOwnerRemove = OnRemoveAction.Clear, OnTargetRemove = OnRemoveAction.Cascade)]
    public RuleGroupEntity RuleGroup
    {
      // The root of this trigger's rule tree, loaded eagerly and paired with
      // RuleGroupEntity.SignalTrigger.
      get { return GetFieldValue<RuleGroupEntity>("RuleGroup"); }
      private set { SetFieldValue("RuleGroup", value); }
    }

    /// <summary>
    /// Создает объект класса
    /// </summary>
    public SignalTriggerEntity(SignalTriggerDto signalTriggerDto)
    {
      try
      {
        Update(signalTriggerDto);
        Initialize(typeof(SignalTriggerEntity));
      }
      catch (Exception e)
      {
        InitializationError(typeof(SignalTriggerEntity), e);
        throw;
      }
    }

    /// <summary>
    /// Записывает в себя информацию из транспортного сигнала.
    /// Удаляет записи, если нужно
    /// </summary>
    public void Update(SignalTriggerDto signalTriggerDto)
    {
      // A null DTO or a DTO without a rule group is rejected before any field changes, so a failed
      // check leaves the trigger as it was.
      if (signalTriggerDto == null)
        throw new ArgumentNullException(nameof(signalTriggerDto));
      if (signalTriggerDto.RuleGroup == null)
        throw new ArgumentException("SignalTrigger must have RuleGroup.");

      // Name and Timeout are replaced before the rule group, so an exception while building the
      // new group leaves them already updated.
      Name = signalTriggerDto.Name;
      Timeout = signalTriggerDto.Timeout;

      // The old group is removed first, so each update replaces the tree instead of adding to it.
      // On first construction RuleGroup is still null and nothing is removed.
      RuleGroup?.Remove();
      // Builds the complete tree from the DTO. An empty or null children list at any level throws
      // from inside this call.
      RuleGroup = new RuleGroupEntity(signalTriggerDto.RuleGroup);
    }

    #region serialization

    /// <summary>
    /// Serialization constructor
    /// </summary>
    protected SignalTriggerEntity(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }

    #endregion

    #region deserialization factory

    /// <summary>
    /// Rebuilds the entity from serialized data through the protected serialization constructor.
    /// </summary>
    private static SignalTriggerEntity CreateObject(SerializationInfo p0, StreamingContext p1)
    {
      return new SignalTriggerEntity(p0, p1);
    }

    #endregion

    #region session aware constructor

    /// <summary>
    /// Constructor for activation.
    /// </summary>
    protected SignalTriggerEntity(Session p0, EntityState p1)
      : base(p0, p1)
    {
    }

    #endregion

    #region activation factory

    /// <summary>
    /// Activates a stored trigger inside a Session from its EntityState, without running Update or
    /// rebuilding its rule group.
    /// </summary>
    private static SignalTriggerEntity CreateObject(Session p0, EntityState p1)
    {
      return new SignalTriggerEntity(p0, p1);
    }

    #endregion
  }
}
