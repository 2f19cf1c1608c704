/*
 * Describes the SpindleOverride event with one double field, Override, labelled as a spindle speed
 * override percentage.
 */
namespace Lanlafen.DORSANEX.EventManager
{
  public sealed class SpindleOverrideEventInfoDescriptor : EventInfoDescriptor
  {
    public SpindleOverrideEventInfoDescriptor()
      : base("SpindleOverride", "Spindle override", EventInfoType.SpindleOverride, EventInfoProviderType.ByServerStateName, typeof(SpindleOverrideEventInfo),
        new SpindleOverrideEventInfoOverrideFieldDescriptor())
    {
    }
  }

  public sealed class SpindleOverrideEventInfoOverrideFieldDescriptor : EventInfoFieldDescriptor
  {
    /// <summary>
    /// Name comes from nameof and is "Override", while the state field name carries the fuller
    /// label.
    /// </summary>
    public SpindleOverrideEventInfoOverrideFieldDescriptor() : base(nameof(SpindleOverrideEventInfo.Override),
      "Spindle speed override, %",
      typeof(double))
    {
    }
  }
}
