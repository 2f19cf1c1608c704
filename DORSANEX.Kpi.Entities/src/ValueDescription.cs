/*
 * Declares a persisted KPI definition with a name that may not be null or empty, a polling
 * interval, an owned calculation configuration, definition text, a save flag that defaults to
 * true, and linked metadata.
 */
using System;
using Lanlafen.Orm;
using DORSANEX.Core.Contracts;
using Lanlafen.Orm.Model;
using Lanlafen.Orm.Validation;
using Lanlafen.Orm.Configuration;
namespace DORSANEX.Kpi.Entities
{
  /// <summary>
  /// KPI
  /// </summary>
  [HierarchyRoot]
  public class ValueDescription : Entity, IIdContainer
  {
    [Field]
    [Key]
    public long Id { get; private set; }
    /// <summary>
    /// KPI Name
    /// </summary>
    [Field]
    [NotNullOrEmptyConstraint]
    public string Name { get; set; }

    /// <summary>
    /// Интервал опроса значения
    /// </summary>
    [Field]
    public TimeSpan PollingInterval { get; set; }
    /// <summary>
    /// Конфигурация расчета значения
    /// </summary>
    [Field]
    [Association(OnOwnerRemove = OnRemoveAction.Cascade, OnTargetRemove = OnRemoveAction.Clear)]
    public Configuration OwnedConfiguration { get; set; }

    [Field]
    public string Defenition { get; set; }

    [Field(DefaultValue = true)]
    public bool Save { get; set; }

    /// <summary>
    /// KPI Metadata
    /// </summary>
    [Field]
    public ValueMetadata Metadata { get; set; }


    /// <summary>
    /// This constructor leaves Metadata and OwnedConfiguration unset.
    /// </summary>
    public ValueDescription(Session session) : base(session)
    {
    }

    public ValueDescription(string name, Configuration config, Session session)
      : this(session)
    {
      OwnedConfiguration = config;
      Name = name;
      // Each call creates a new metadata entity in the same session, so descriptions built this
      // way never share metadata.
      Metadata = ValueMetadata.Empty(session);
    }
  }
}
