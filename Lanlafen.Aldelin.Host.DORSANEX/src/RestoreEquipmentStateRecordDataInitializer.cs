/*
 * Rebuilds equipment state records when the RestoreEquipmentStateRecord:value setting parses as
 * true, either on initialization or on start. Afterwards it sets the option to false, so a
 * following OnStart skips the rebuild. It also ranks channel states to pick one summary state.
 */
using Microsoft.Extensions.Configuration;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Orm;
using Lanlafen.Orm.Upgrade;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[DataInitializer("RestoreEquipmentStateRecord")]
public partial class RestoreEquipmentStateRecordDataInitializer(IConfiguration configuration) : IDataInitializer
{
  private void DisableOption()
  {
    if (string.IsNullOrWhiteSpace(configuration["RestoreEquipmentStateRecord:value"]))
      return;
    configuration["RestoreEquipmentStateRecord:value"] = "false";
  }

  private bool CheckRecreateOption()
  {
    var value = configuration["RestoreEquipmentStateRecord:value"];

    if (string.IsNullOrWhiteSpace(value))
      return false;

    // Values such as "yes" or "1" fail bool.TryParse and count as off, as does "false".
    if (!bool.TryParse(value, out var boolValue) || !boolValue)
      return false;
    return true;
  }

  public void OnInitialize()
  {
    if (!CheckRecreateOption())
      return;

    Recreate();
    DisableOption();
  }

  public void OnStart()
  {
    if (!CheckRecreateOption())
      return;
    
    Recreate();
    DisableOption();
  }

  private class PeriodData(DateTimeOffset start, DateTimeOffset? end, MachineStateType type)
  {
    public DateTimeOffset Start { get; set; } = start;
    public DateTimeOffset? End { get; set; } = end;
    public MachineStateType Type { get; set; } = type;
  }

  private static readonly MachineStateType[] MachineStatePriority =
  [
    MachineStateType.Operational,
    MachineStateType.EmergencyStop,
    MachineStateType.Stop,
    MachineStateType.Idle,
    MachineStateType.Warning,
    MachineStateType.Maintenance,
    MachineStateType.Defective,
    MachineStateType.Disabled,
    MachineStateType.PoweredOff,
    MachineStateType.Unavailable,
  ];

  private MachineStateType GetSummaryState(Dictionary<int, MachineStateType> channelStates)
  {
    // Returns the earliest listed state that any channel holds; for example, channels in Idle and
    // Stop give Stop. With no match, FirstOrDefault yields the enum's default value.
    return MachineStatePriority.FirstOrDefault(channelStates.ContainsValue);
  }
}
