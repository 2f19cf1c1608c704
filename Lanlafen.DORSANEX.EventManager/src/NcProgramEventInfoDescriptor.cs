/*
 * Describes the NCProgram event with two fields, MainProgram as a string and Status as
 * MachineProgramStatus. The alias brings in that one type from Contracts without importing the
 * whole namespace.
 */
using MachineProgramStatus = Lanlafen.DORSANEX.Contracts.MachineProgramStatus;

namespace Lanlafen.DORSANEX.EventManager
{
  public sealed class NcProgramEventInfoDescriptor : EventInfoDescriptor
  {
    /// <summary>
    /// The event name "NCProgram" matches the static field name in EventInfoDescriptor, not the
    /// casing of this class name.
    /// </summary>
    public NcProgramEventInfoDescriptor()
      : base("NCProgram", "NC program", EventInfoType.NCProgram, EventInfoProviderType.ByServerStateName, typeof(NCProgramEventInfo),
        new NCProgramEventInfoMainProgramFieldDescriptor(),
        new NCProgramEventInfoStatusFieldDescriptor())
    {
    }
  }

  public sealed class NCProgramEventInfoMainProgramFieldDescriptor : EventInfoFieldDescriptor
  {
    public NCProgramEventInfoMainProgramFieldDescriptor() : base(nameof(NCProgramEventInfo.MainProgram),
      "Main program",
      typeof(string))
    {
    }
  }

  public sealed class NCProgramEventInfoStatusFieldDescriptor : EventInfoFieldDescriptor
  {
    public NCProgramEventInfoStatusFieldDescriptor() : base(nameof(NCProgramEventInfo.Status),
      "Status",
      typeof(MachineProgramStatus))
    {
    }
  }
}
