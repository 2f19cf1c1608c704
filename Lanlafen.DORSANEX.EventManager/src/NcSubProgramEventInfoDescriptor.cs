/*
 * Describes the NCSubProgram event, with state name "NC sub program", and one string field,
 * SubProgram, whose state field name is "Sub program". It follows NCProgram in WellKnownEvents.
 */
namespace Lanlafen.DORSANEX.EventManager
{
  public sealed class NcSubProgramEventInfoDescriptor : EventInfoDescriptor
  {
    public NcSubProgramEventInfoDescriptor()
      : base("NCSubProgram", "NC sub program", EventInfoType.NCSubProgram, EventInfoProviderType.ByServerStateName, typeof(NCSubProgramEventInfo),
        new NCSubProgramEventInfoSubProgramFieldDescriptor())
    {
    }
  }

  public sealed class NCSubProgramEventInfoSubProgramFieldDescriptor : EventInfoFieldDescriptor
  {
    public NCSubProgramEventInfoSubProgramFieldDescriptor() : base(nameof(NCSubProgramEventInfo.SubProgram),
      "Sub program",
      typeof(string))
    {
    }
  }
}
