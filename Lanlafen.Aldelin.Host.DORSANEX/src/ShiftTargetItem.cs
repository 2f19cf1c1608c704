/*
 * Stores one line of a shift target: a quantity of a job planned between Start and End. It belongs
 * to one ShiftTarget, whose Items set pairs back through the ShiftTarget field.
 */
using System;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [HierarchyRoot]
  [Index(nameof(Job))]
  public class ShiftTargetItem : DORSANEXDomainObject
  {
    [Field(Nullable = false)]
    [Association(OnTargetRemove = OnRemoveAction.Clear)]
    public Job Job { get; private set; }

    [Field(Nullable = false)]
    public ShiftTarget ShiftTarget { get; private set; }

    [Field]
    public DateTimeOffset Start { get; set; }

    [Field]
    public DateTimeOffset End { get; set; }

    [Field(Precision = DomainConstants.DecimalPrecision, Scale = DomainConstants.DecimalScale)]
    public decimal Quantity { get; set; }

    /// <summary>
    /// A null job or shiftTarget throws ArgumentNullException; quantity is stored with the
    /// precision and scale taken from DomainConstants.
    /// </summary>
    public ShiftTargetItem(Job job, ShiftTarget shiftTarget, DateTimeOffset start, DateTimeOffset end, decimal quantity)
    {
      this.Job = job ?? throw new ArgumentNullException(nameof(job));
      this.ShiftTarget = shiftTarget ?? throw new ArgumentNullException(nameof(shiftTarget));
      Start = start;
      End = end;
      Quantity = quantity;
    }
  }
}
