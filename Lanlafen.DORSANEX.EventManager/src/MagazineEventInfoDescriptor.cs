/*
 * Describes the Magazine event with no field descriptors, so its Fields collection is empty.
 */
namespace Lanlafen.DORSANEX.EventManager
{
  public sealed class MagazineEventInfoDescriptor : EventInfoDescriptor
  {
    public MagazineEventInfoDescriptor()
      : base("Magazine", "Magazine", EventInfoType.Magazine, EventInfoProviderType.ByServerStateName, typeof(MagazineEventInfo))
    {
    }
  }
}
