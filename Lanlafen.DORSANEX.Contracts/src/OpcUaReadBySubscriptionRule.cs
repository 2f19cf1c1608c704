/*
 * Subscription read rule; CanBeHandledInPackWith accepts only another subscription rule, so a null
 * target gives false.
 */
namespace Lanlafen.DORSANEX.Contracts;

public class OpcUaReadBySubscriptionRule : OpcUaReadRule, IPackReadRule
{
  public bool CanBeHandledInPackWith(OpcUaReadRule target = null)
  {
    return target is OpcUaReadBySubscriptionRule;
  }
}
