/*
 * Describes the MachineMode event with one field, Mode, whose value type is MachineMode from the
 * imported Contracts namespace; the state name and the state field name are both "Machine mode".
 */
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.EventManager
{
  public sealed class MachineModeEventInfoDescriptor : EventInfoDescriptor
  {
    public MachineModeEventInfoDescriptor()
      : base("MachineMode", "Machine mode", EventInfoType.MachineMode, EventInfoProviderType.ByServerStateName, typeof(MachineModeEventInfo),
        new MachineModeEventInfoModeFieldDescriptor())
    {
    }
  }

  public sealed class MachineModeEventInfoModeFieldDescriptor : EventInfoFieldDescriptor
  {
    public MachineModeEventInfoModeFieldDescriptor() : base(nameof(MachineModeEventInfo.Mode),
      "Machine mode",
      typeof(MachineMode))
    {
    }
  }
}
