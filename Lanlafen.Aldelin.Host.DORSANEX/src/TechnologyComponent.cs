/*
 * Stores one product used by a technology operation, along with its quantity and how it is
 * supplied. The component is tied to its operation through a paired association, so it appears in
 * that operation's Components set. It has no read-only flag of its own and reports whatever its
 * operation reports.
 */
using System;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Orm.Weaving;
using TechnologyOperationType = Lanlafen.DORSANEX.Host.Contracts.TechnologyOperationType;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[HierarchyRoot]
[EntityType] // auto
public class TechnologyComponent : DORSANEXDomainObject, ICanBeReadOnly
{
  [Field]
  [Association(PairTo = nameof(TechnologyOperation.Components), OnOwnerRemove = OnRemoveAction.Cascade, OnTargetRemove = OnRemoveAction.Clear)]
  public TechnologyOperation Operation { get; private set; }
  [Field]
  [Association(OnTargetRemove = OnRemoveAction.Clear)]
  public ReferenceBookOfProducts Component { get; set; }
  [Field]
  public ComponentSupplyingType SupplyingType { get; set; }
  [Field(Precision = DomainConstants.DecimalPrecision, Scale = DomainConstants.DecimalScale)]
  public decimal Quantity { get; set; }

  /// <summary>
  /// This reads up a chain: component to operation, operation to stage, stage to technology
  /// version, so locking a version also locks its components.
  /// </summary>
  public bool IsReadOnly => Operation.IsReadOnly;

  // Constructors

  public TechnologyComponent(TechnologyOperation owner, ReferenceBookOfProducts component, decimal quantity, ComponentSupplyingType supplyingType)
  {
    // Only positive quantities pass, so 0 and -1 both throw before any field is assigned.
    if (quantity <= decimal.Zero)
    {
      throw new ArgumentOutOfRangeException("Component quantity must be greate than zero");
    }

    // A null owner or a null component throws here, because neither may be missing.
    Operation = owner ?? throw new ArgumentNullException(nameof(owner));
    Component = component ?? throw new ArgumentNullException(nameof(component));
    Quantity = quantity;
    SupplyingType = supplyingType;
  }
}
