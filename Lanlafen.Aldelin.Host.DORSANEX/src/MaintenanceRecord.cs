using System;
using System.Runtime.Serialization;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// MaintenanceRecord
/// </summary>
[HierarchyRoot]
public class MaintenanceRecord : DORSANEXDomainObject
{
  /// <summary>
  /// What time have been started 
  /// </summary>
  [Field]
  public DateTimeOffset Timestamp { get; set; }
  
  /// <summary>
  /// The Deny actions block removal while the reference is set, both of this record and of the
  /// referenced rule version.
  /// </summary>
  [Field, Association(OnOwnerRemove = OnRemoveAction.Deny, OnTargetRemove = OnRemoveAction.Deny), Title("title_equipment")]
  public MaintenanceRuleVersion MaintenanceRuleVersion { get; set; } = null!;
  
  /// <summary>
  /// To which Equipment this rule is applied
  /// </summary>
  [Field, Association(OnOwnerRemove = OnRemoveAction.Deny, OnTargetRemove = OnRemoveAction.Deny), Title("title_equipment")]
  public Equipment WorkCenter { get; set; } = null!;
  
  /// <summary>
  /// MaintenanceJob
  /// </summary>
  [Field]
  public MaintenanceJob? MaintenanceJob { get; set; }

  /// <summary>
  /// Default constructor.
  /// </summary>
  public MaintenanceRecord()
  {
  }

  #region System constructors

  // Constructors for deserialization/serialization purposes
  protected MaintenanceRecord(SerializationInfo info, StreamingContext context)
    : base(info, context)
  {
  }

  // System constructor
  protected MaintenanceRecord(Session session, EntityState state)
    : base(session, state)
  {
  }

  #endregion
}
