/*
 * Lets LINQ queries use WorkOrder.Imported by replacing it with an ExternalIdentifier non-null
 * check bound to the given expression.
 */
using System;
using System.Linq.Expressions;
using Lanlafen.Core;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX.Planning
{
  [CompilerContainer(typeof (Expression))]
  public static class WorkOrderCompilers
  {
    [Compiler(typeof (WorkOrder), nameof(WorkOrder.Imported), TargetKind.PropertyGet)]
    public static Expression GetWorkOrderImported(Expression d)
    {
      return ((Expression<Func<WorkOrder, bool>>) (workOrder => workOrder.ExternalIdentifier != null)).BindParameters(d);
    }
  }
}
