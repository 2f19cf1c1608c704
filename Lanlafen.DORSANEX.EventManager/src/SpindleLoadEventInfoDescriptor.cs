/*
 * Describes the SpindleLoad event with two fields, Load as a double and HighLoad as a bool, the
 * same shape as AxisLoad.
 */
namespace Lanlafen.DORSANEX.EventManager
{
  public sealed class SpindleLoadEventInfoDescriptor : EventInfoDescriptor
  {
    public SpindleLoadEventInfoDescriptor()
      : base("SpindleLoad", "Spindle load", EventInfoType.SpindleLoad, EventInfoProviderType.ByServerStateName, typeof(SpindleLoadEventInfo),
        new SpindleLoadEventInfoLoadFieldDescriptor(),
        new SpindleLoadEventInfoHighLoadFieldDescriptor())
    {
    }
  }

  public sealed class SpindleLoadEventInfoLoadFieldDescriptor : EventInfoFieldDescriptor
  {
    public SpindleLoadEventInfoLoadFieldDescriptor() : base(nameof(SpindleLoadEventInfo.Load),
      "Spindle load meter data",
      typeof(double))
    {
    }
  }

  public sealed class SpindleLoadEventInfoHighLoadFieldDescriptor : EventInfoFieldDescriptor
  {
    /// <summary>
    /// The state field name "High load?" is the same text as on AxisLoad's HighLoad field, so that
    /// text alone does not tell the two events apart.
    /// </summary>
    public SpindleLoadEventInfoHighLoadFieldDescriptor() : base(nameof(SpindleLoadEventInfo.HighLoad),
      "High load?",
      typeof(bool))
    {
    }
  }
}
