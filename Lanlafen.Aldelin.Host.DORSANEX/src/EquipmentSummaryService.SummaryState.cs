using System.Linq;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public partial class EquipmentSummaryService
  {
    /// <summary>
    /// Order from most to least severe state, in the states the channels report.
    /// </summary>
    private static readonly MachineStateType[] SummaryStatePriority = new[]
    {
      MachineStateType.SwitchedOff,
      MachineStateType.EmergencyStop,
      MachineStateType.StopingDevice,
      MachineStateType.Adjustment,
      MachineStateType.Undefined,
      MachineStateType.SwitchedOn,
      MachineStateType.Production
    };

    /// <summary>
    /// The equipment's state is the most severe of its channels' states; with no channels it is
    /// Undefined.
    /// </summary>
    public static MachineStateType GetSummaryState(MachineStateType[] channelStates)
    {
      return SummaryStatePriority.FirstOrDefault(channelStates.Contains);
    }
  }
}
