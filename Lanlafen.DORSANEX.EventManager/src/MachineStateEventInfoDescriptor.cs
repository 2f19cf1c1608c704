/*
 * Describes the MachineState event with one field, Type, whose value type is MachineStateType from
 * the imported Contracts namespace; the state name and the state field name are both "Machine
 * state".
 */
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.EventManager
{
  public sealed class MachineStateEventInfoDescriptor : EventInfoDescriptor
  {
    public MachineStateEventInfoDescriptor()
      : base("MachineState", "Machine state", EventInfoType.MachineState, EventInfoProviderType.ByServerStateName, typeof(MachineStateEventInfo),
        new MachineStateEventInfoTypeFieldDescriptor())
    {
    }
  }

  public sealed class MachineStateEventInfoTypeFieldDescriptor : EventInfoFieldDescriptor
  {
    public MachineStateEventInfoTypeFieldDescriptor() : base(nameof(MachineStateEventInfo.Type),
      "Machine state",
      typeof(MachineStateType))
    {
    }
  }
}
