/*
 * Transport shape for a list of subscription filters.
 */
namespace Lanlafen.DORSANEX.RealtimeContext.ContextStorage
{
  public class ContextFiltersDto
  {
    public SubscriptionFilter[] AcceptedNodeChanges { get; set; }
  }
}
