/*
 * Describes the Shared event with no fields; unlike the others, it is not in WellKnownEvents.
 */
namespace Lanlafen.DORSANEX.EventManager
{
  public sealed class SharedEventInfoDescriptor : EventInfoDescriptor
  {
    public SharedEventInfoDescriptor()
      : base("Shared", "Shared", EventInfoType.Shared, EventInfoProviderType.ByServerStateName, typeof(SharedEventInfo))
    {
    }
  }
}
