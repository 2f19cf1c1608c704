/*
 * Describes the AxisLoad event, with state name "Axis load", and two fields: Load as a double
 * labelled as a percentage, and HighLoad as a bool.
 */
namespace Lanlafen.DORSANEX.EventManager
{
  public sealed class AxisLoadEventInfoDescriptor : EventInfoDescriptor
  {
    public AxisLoadEventInfoDescriptor()
      : base("AxisLoad", "Axis load", EventInfoType.AxisLoad, EventInfoProviderType.ByServerStateName, typeof(AxisLoadEventInfo),
        new AxisLoadEventInfoLoadFieldDescriptor(),
        new AxisLoadEventInfoHighLoadFieldDescriptor())
    {
    }
  }

  public sealed class AxisLoadEventInfoLoadFieldDescriptor : EventInfoFieldDescriptor
  {
    /// <summary>
    /// Name follows the payload property through nameof, while the state field name is fixed text
    /// that does not change with it.
    /// </summary>
    public AxisLoadEventInfoLoadFieldDescriptor() : base(nameof(AxisLoadEventInfo.Load),
      "Axis load, %",
      typeof(double))
    {
    }
  }

  public sealed class AxisLoadEventInfoHighLoadFieldDescriptor : EventInfoFieldDescriptor
  {
    public AxisLoadEventInfoHighLoadFieldDescriptor() : base(nameof(AxisLoadEventInfo.HighLoad),
      "High load?",
      typeof(bool))
    {
    }
  }
}
