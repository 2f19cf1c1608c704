/*
 * A job pool with its maximum order and its work center composition.
 */
using System.Diagnostics.CodeAnalysis;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class JobPoolModel : JobPoolShortWithMaxOrderModel
  {
    public WorkCenterGroupItemModel[] Composition { get; set; }
  }
}
