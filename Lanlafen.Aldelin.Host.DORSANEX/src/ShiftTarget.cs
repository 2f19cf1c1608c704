/*
 * Stores an operator's production target for one shift between Start and End, with an optional
 * external identifier and the job items that make it up.
 */
using System;
using System.Runtime.CompilerServices;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [HierarchyRoot]
  [Index(nameof(ExternalIdentifier))]
  public class ShiftTarget : DORSANEXDomainObject
  {
    [Field]
    public string ExternalIdentifier { get; set; }

    /// <summary>
    /// Nullable = false makes the ORM require an operator, and Deny blocks removing a user who is
    /// still referenced by a shift target.
    /// </summary>
    [Field(Nullable = false)]
    [Association(OnTargetRemove = OnRemoveAction.Deny)]
    public DorsanexUser Operator { get; set; }

    [Field]
    public DateTimeOffset Start { get; set; }

    [Field]
    public DateTimeOffset End { get; set; }

    /// <summary>
    /// Removing the target removes its items; removing an item only drops it from here.
    /// </summary>
    [Field]
    [Association(OnOwnerRemove = OnRemoveAction.Cascade, OnTargetRemove = OnRemoveAction.Clear, PairTo = nameof(ShiftTargetItem.ShiftTarget))]
    public EntitySet<ShiftTargetItem> Items { get; private set; }

    /// <summary>
    /// Values are stored as given, and start and end are not compared with each other.
    /// </summary>
    public ShiftTarget(DorsanexUser operatorStaff, DateTimeOffset start, DateTimeOffset end, string externaIdentifier = null)
    {
      Operator = operatorStaff;
      Start = start;
      End = end;
      this.ExternalIdentifier = externaIdentifier;
    }
  }
}
