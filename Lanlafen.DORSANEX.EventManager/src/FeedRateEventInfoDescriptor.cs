/*
 * Describes the FeedRate event with one double field, FeedRate; the event's state name and the
 * field's state field name are both "Actual feed rate(F)".
 */
namespace Lanlafen.DORSANEX.EventManager
{
  public sealed class FeedRateEventInfoDescriptor : EventInfoDescriptor
  {
    public FeedRateEventInfoDescriptor()
      : base("FeedRate", "Actual feed rate(F)", EventInfoType.FeedRate, EventInfoProviderType.ByServerStateName, typeof(FeedRateEventInfo),
        new FeedRateEventInfoFeedRateFieldDescriptor())
    {
    }
  }

  public sealed class FeedRateEventInfoFeedRateFieldDescriptor : EventInfoFieldDescriptor
  {
    public FeedRateEventInfoFeedRateFieldDescriptor() : base(nameof(FeedRateEventInfo.FeedRate),
      "Actual feed rate(F)",
      typeof(double))
    {
    }
  }
}
