/*
 * Defines the persisted model of a KPI calculation service for the Lanlafen ORM, plus an upgrade
 * handler that accepts any stored schema version. Configuration groups the input and output value
 * descriptions, the equipment list and an optional Storage. Function rows tie an equipment id to a
 * Configuration and a ValueDescription, and own a paired set of Interval rows that hold computed
 * values over time ranges. StorageOperation records work queued against a Storage or a
 * Configuration. The entities carry no logic of their own; each constructor only binds the
 * instance to the Session passed in.
 */
using System;
using System.Transactions;
using DORSANEX.Kpi.Contracts;
using Microsoft.Extensions.Logging;
using Lanlafen.Orm;
using Lanlafen.Orm.Upgrade;
using Lanlafen.Orm.Validation;
using Lanlafen.Orm.Weaving;
using FieldAttribute = Lanlafen.Orm.FieldAttribute;
using KeyAttribute = Lanlafen.Orm.KeyAttribute;
using IndexAttribute = Lanlafen.Orm.IndexAttribute;
using HierarchyRootAttribute = Lanlafen.Orm.HierarchyRootAttribute;
using DORSANEX.Core.Contracts;
using DORSANEX.Kpi.Runtime;

namespace DORSANEX.Kpi.Entities
{
  /// <summary>
  /// Upgrade handler whose only override approves every previous version.
  /// </summary>
  public class DefaultUpgradeHandler : UpgradeHandler
  {
    /// <summary>
    /// Returns true for any oldVersion, including null or empty, so this handler never blocks an
    /// upgrade.
    /// </summary>
    public override bool CanUpgradeFrom(string oldVersion)
    {
      return true;
    }
  }


  /// <summary>
  /// Базовая функция поставляющая входное значение
  /// </summary>
  [EntityType]
  public class BasicValue : MeasurementFunction
  {
    /// <summary>
    /// Используется для передачи данных в DPAS.
    /// В качестве строки передаётся сериализованное описание входного значения.
    /// </summary>
    [Field(Length = int.MaxValue), NotNullOrEmptyConstraint]
    public string Definition { get; set; }

    /// <summary>
    /// Only binds the entity to the session, so Definition is still unset afterwards;
    /// NotNullOrEmptyConstraint rejects a null or empty string for it.
    /// </summary>
    public BasicValue(Session session) : base(session)
    {
    }
  }

  /// <summary>
  /// Порции вычислений
  /// </summary>
  [HierarchyRoot]
  [EntityType]
  public class Configuration : Entity, IIdContainer
  {
    [Key, Field]
    public long Id { get; set; }

    /// <summary>
    /// Запускать эту конфигурацию при старте
    /// </summary>
    [Field]
    public bool RunOnStartup { get; set; }

    /// <summary>
    /// Мягкое удаление
    /// </summary>
    [Field(DefaultValue = false)]
    public bool IsDeleted { get; set; }

    [Field]
    public bool IsStopped { get; set; }

    [Field]
    public string Name { get; set; }

    /// <summary>
    /// Интервал опроса сервера конфигураций
    /// </summary>
    [Field]
    public TimeSpan PollingInterval { get; set; }

    /// <summary>
    /// Начальная точка вычислений
    /// </summary>
    [Field]
    public DateTimeOffset StartPoint { get; set; }

    /// <summary>
    /// Входные значения
    /// </summary>
    [Field]
    public EntitySet<ValueDescription> BasicValues { get; set; }

    /// <summary>
    /// Выходные значения
    /// </summary>
    [Field]
    public EntitySet<ValueDescription> DerivedValues { get; set; }

    /// <summary>
    /// Оборудование
    /// </summary>
    [Field]
    public EntitySet<EquipmentInfo> Equipment { get; set; }

    /// <summary>
    /// Источник данных
    /// </summary>
    [Field(DefaultValue = null), Association(OnTargetRemove = OnRemoveAction.Cascade)]
    public Storage Storage { get; set; }

    /// <summary>
    /// Stored as free text with a null default, so configurations without a rule keep null here.
    /// </summary>
    [Field(DefaultValue = null)]
    public string DelayRule { get; set; }

    /// <inheritdoc/>
    public Configuration(Session session) : base(session)
    {
    }
  }

  [EntityType]
  public class DerivedValue : MeasurementFunction
  {
    /// <summary>
    /// The constraint rejects a null or empty name, so both constructors need Name assigned before
    /// the entity is validated.
    /// </summary>
    [Field(Length = int.MaxValue), NotNullOrEmptyConstraint]
    public string Name { get; set; }

    public DerivedValue(Session session) : base(session)
    {
    }

    /// <summary>
    /// Convenience constructor: the session-only constructor runs first, then the name and the
    /// inherited Configuration, Description and EquipmentId are set in one step.
    /// </summary>
    public DerivedValue(string name, Configuration config, ValueDescription description, long equipmentId, Session session) : this(session)
    {
      Name = name;
      Configuration = config;
      Description = description;
      EquipmentId = equipmentId;
    }
  }

  [HierarchyRoot]
  [EntityType]
  public class EquipmentInfo : Entity, IIdContainer
  {
    [Field, Key]
    public long Id { get; set; }

    [Field]
    public long EquipmentId { get; set; }

    [Field]
    public string EquipmentName { get; set; }

    /// <inheritdoc/>
    public EquipmentInfo(Session session) : base(session)
    {
    }
  }

  /// <summary>
  /// Значение, полученное в процессе вычислений
  /// </summary>
  [HierarchyRoot]
  [IndexAttribute("EquipmentId")]
  [IndexAttribute("Description")]
  [IndexAttribute("Description", "EquipmentId")]
  [EntityType]
  public class Function : Entity, IIdContainer
  {
    /// <summary>
    /// Only binds the new row to the session; Configuration and Description start unset.
    /// </summary>
    public Function(Session session) : base(session)
    {
    }

    [Field, Key]
    public long Id { get; set; }

    /// <summary>
    /// A plain number rather than an association to EquipmentInfo, indexed alone and together with
    /// Description for lookups by equipment within a description.
    /// </summary>
    [Field]
    public long EquipmentId { get; set; }

    /// <summary>
    /// Конфигурация, определившая правила вычисления данного значения
    /// </summary>
    [Field, Association(OnOwnerRemove = OnRemoveAction.Cascade, OnTargetRemove = OnRemoveAction.Clear)]
    public Configuration Configuration { get; set; }

    /// <summary>
    /// Описание функции
    /// </summary>
    [Field, Association(OnOwnerRemove = OnRemoveAction.Cascade, OnTargetRemove = OnRemoveAction.Clear)]
    public ValueDescription Description { get; set; }

    /// <summary>
    /// Последовательная запись Вычисленных значений
    /// </summary>
    [Field, Association(PairTo = "Parent", OnOwnerRemove = OnRemoveAction.Clear, OnTargetRemove = OnRemoveAction.Cascade)]
    public EntitySet<Interval> Intervals { get; set; }
  }

  /// <summary>
  /// The clustered index on Parent, Start and End keeps each function's intervals stored together
  /// in Start order.
  /// </summary>
  [HierarchyRoot]
  [Index("Parent", "Start", "End", Clustered = true)]
  [EntityType]
  public class Interval : Entity, IIdContainer
  {
    public Interval(Session session) : base(session)
    {
    }

    [Field, Key]
    public long Id { get; set; }

    [Field]
    public DateTimeOffset Start { get; set; }

    /// <summary>
    /// End and Value are nullable, so an interval row can exist without either being filled.
    /// </summary>
    [Field]
    public DateTimeOffset? End { get; set; }

    [Field]
    public double? Value { get; set; }

    /// <summary>
    /// Reverse side of Function.Intervals, which names this property through PairTo; setting either
    /// side is reflected on the other.
    /// </summary>
    [Field]
    public Function Parent { get; set; }
  }

  /// <summary>
  /// Параметры доступа к хранилищу данных
  /// </summary>
  [HierarchyRoot]
  [EntityType]
  public class Storage : Entity, IIdContainer
  {
    /// <summary>
    /// The private setter stops code outside the class from assigning the key.
    /// </summary>
    [Key, Field]
    public long Id { get; private set; }

    [Field]
    public string Name { get; set; }

    [Field]
    public string ConnectionString { get; set; }

    /// <inheritdoc/>
    public Storage(Session session) : base(session)
    {
    }
  }

  [HierarchyRoot]
  [EntityType]
  public class StorageOperation : Entity, IIdContainer
  {
    [Key, Field]
    public long Id { get; set; }

    /// <summary>
    /// Источник операции
    /// </summary>
    [Field(DefaultValue=null), Association(OnTargetRemove = OnRemoveAction.Cascade)]
    public Storage Storage { get; set; }

    /// <summary>
    /// Either reference may stay null by default; removing the referenced Storage or Configuration
    /// is set to cascade to this operation.
    /// </summary>
    [Field(DefaultValue = null), Association(OnTargetRemove = OnRemoveAction.Cascade)]
    public Configuration Configuration { get; set; }

    [Field]
    public bool ShouldSuspendContext { get; set; }

    [Field]
    public string OperationOptions { get; set; }

    [Field]
    public DateTimeOffset? Start { get; set; }

    /// <summary>
    /// Rows created without an explicit priority get 1.
    /// </summary>
    [Field(DefaultValue = 1)]
    public float Priority { get; set; }
    
    public StorageOperation(Session session) : base(session)
    {
    }
  }
}
