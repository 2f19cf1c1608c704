/*
 * Describes the RapidTraverseOverride event with one double field, Override, whose state field
 * name marks it as a percentage.
 */
namespace Lanlafen.DORSANEX.EventManager
{
  public sealed class RapidTraverseOverrideEventInfoDescriptor : EventInfoDescriptor
  {
    public RapidTraverseOverrideEventInfoDescriptor()
      : base("RapidTraverseOverride", "Rapid traverse override", EventInfoType.RapidTraverseOverride, EventInfoProviderType.ByServerStateName, typeof(RapidTraverseOverrideEventInfo),
        new RapidTraverseOverrideEventInfoOverrideFieldDescriptor())
    {
    }
  }

  public sealed class RapidTraverseOverrideEventInfoOverrideFieldDescriptor : EventInfoFieldDescriptor
  {
    /// <summary>
    /// Name is "Override", as in the feed rate and spindle override fields, so Name alone does not
    /// identify the event.
    /// </summary>
    public RapidTraverseOverrideEventInfoOverrideFieldDescriptor() : base(nameof(RapidTraverseOverrideEventInfo.Override),
      "Rapid traverse override, %",
      typeof(double))
    {
    }
  }
}
