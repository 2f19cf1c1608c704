/*
 * Describes the MagazinePlace event, whose name and state name are both "MagazinePlace", with no
 * field descriptors.
 */
namespace Lanlafen.DORSANEX.EventManager
{
  public sealed class MagazinePlaceEventInfoDescriptor : EventInfoDescriptor
  {
    public MagazinePlaceEventInfoDescriptor()
      : base("MagazinePlace", "MagazinePlace", EventInfoType.MagazinePlace, EventInfoProviderType.ByServerStateName, typeof(MagazinePlaceEventInfo))
    {
    }
  }
}
