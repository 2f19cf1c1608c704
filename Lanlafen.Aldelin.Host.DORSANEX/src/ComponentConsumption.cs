/*
 * Records one consumed component for a job output: which product, which batch and how much, linked
 * to its owning output. The constructor rejects a null owner or component but accepts any batch
 * string and any quantity, including zero or negative.
 */
using System;
using Lanlafen.Orm;
using Lanlafen.Orm.Weaving;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [HierarchyRoot]
  [EntityType]
  public class ComponentConsumption : DORSANEXDomainObject
  {
    [Field]
    [Association(PairTo = nameof(OperatorEquipmentJobOutput.ComponentConsumption), OnOwnerRemove = OnRemoveAction.Clear, OnTargetRemove = OnRemoveAction.Deny)]
    public OperatorEquipmentJobOutput Owner { get; private set; }

    [Field]
    [Association(OnTargetRemove = OnRemoveAction.Deny)]
    public ReferenceBookOfProducts Component { get; private set; }

    [Field]
    public string Batch { get; private set; }

    [Field(Precision = DomainConstants.DecimalPrecision, Scale = DomainConstants.DecimalScale)]
    public decimal Quantity { get; private set; }

    public ComponentConsumption(OperatorEquipmentJobOutput owner, ReferenceBookOfProducts component, string batch, decimal quantity)
    {
      // The setters are private, so the owner and component fixed here cannot be reassigned from
      // outside the class.
      Owner = owner ?? throw new ArgumentNullException(nameof(owner));
      Component = component ?? throw new ArgumentNullException(nameof (component));
      Batch = batch;
      Quantity = quantity;
    }
  }
}
