/*
 * Describes the FeedRateOverride event, with state name "Feedrate override", and a single double
 * field, Override, whose state field name carries a percent unit.
 */
namespace Lanlafen.DORSANEX.EventManager
{
  public sealed class FeedRateOverrideEventInfoDescriptor : EventInfoDescriptor
  {
    public FeedRateOverrideEventInfoDescriptor()
      : base("FeedRateOverride", "Feedrate override", EventInfoType.FeedRateOverride, EventInfoProviderType.ByServerStateName, typeof(FeedRateOverrideEventInfo),
        new FeedRateOverrideEventInfoOverrideFieldDescriptor())
    {
    }
  }

  public sealed class FeedRateOverrideEventInfoOverrideFieldDescriptor : EventInfoFieldDescriptor
  {
    /// <summary>
    /// Through nameof, Name is "Override", the same text used by the rapid traverse and spindle
    /// override fields.
    /// </summary>
    public FeedRateOverrideEventInfoOverrideFieldDescriptor() : base(nameof(FeedRateOverrideEventInfo.Override),
      "Feedrate override, %",
      typeof(double))
    {
    }
  }
}
