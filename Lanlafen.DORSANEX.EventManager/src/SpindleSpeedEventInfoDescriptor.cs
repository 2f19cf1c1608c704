/*
 * Describes the SpindleSpeed event, with state name "Spindle speed", and one double field,
 * SpindleSpeed, whose state field name is "Actual spindle speed".
 */
namespace Lanlafen.DORSANEX.EventManager
{
  public sealed class SpindleSpeedEventInfoDescriptor : EventInfoDescriptor
  {
    public SpindleSpeedEventInfoDescriptor()
      : base("SpindleSpeed", "Spindle speed", EventInfoType.SpindleSpeed, EventInfoProviderType.ByServerStateName, typeof(SpindleSpeedEventInfo),
        new SpindleSpeedEventInfoSpindleSpeedFieldDescriptor())
    {
    }
  }

  public sealed class SpindleSpeedEventInfoSpindleSpeedFieldDescriptor : EventInfoFieldDescriptor
  {
    /// <summary>
    /// The field and the event share the name SpindleSpeed; here it is taken from the payload
    /// property through nameof.
    /// </summary>
    public SpindleSpeedEventInfoSpindleSpeedFieldDescriptor() : base(nameof(SpindleSpeedEventInfo.SpindleSpeed),
      "Actual spindle speed",
      typeof(double))
    {
    }
  }
}
