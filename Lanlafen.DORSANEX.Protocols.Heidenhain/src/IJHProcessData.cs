/*
 * Serves NC and machine up-time, running-time and spindle-timer queries by passing each call
 * unchanged to one command object picked in the constructor from the machine's CNC type. Hours and
 * minutes come back through the ref parameters that object fills.
 */
using Lanlafen.DORSANEX.Protocols.Heidenhain.Commands;

namespace Lanlafen.DORSANEX.Protocols.Heidenhain
{
  public class IJHProcessData:
    MachineInProcessChildBase,
    IProcessDataCommands
  {
    private readonly IProcessDataCommands _commands;
    internal IJHProcessData(DNC_INTERFACE_OBJECT type, JHMachineInProcess machineInProcess) : base(type, machineInProcess)
    {
      // Every CNC type other than DNC_CNC_TYPE_ITNC falls to the NCK implementation, and the
      // choice stays fixed for this object's lifetime.
      _commands = machineInProcess.cncType == DNC_CNC_TYPE.DNC_CNC_TYPE_ITNC
        ? (IProcessDataCommands) new ProcessDataITNC(machineInProcess)
        : (IProcessDataCommands) new ProcessDataNCK(machineInProcess);
    }

    public void GetNcUpTime(ref object pHours, ref object pMinutes)
    {
      _commands.GetNcUpTime(ref pHours, ref pMinutes);
    }

    public void GetMachineUpTime(ref object pHours, ref object pMinutes)
    {
      _commands.GetMachineUpTime(ref pHours, ref pMinutes);
    }

    public void GetMachineRunningTime(ref object pHours, ref object pMinutes)
    {
      _commands.GetMachineRunningTime(ref pHours, ref pMinutes);
    }

    public void GetSpindleRunningTime(int timerId, ref object pHours, ref object pMinutes)
    {
      _commands.GetSpindleRunningTime(timerId, ref pHours, ref pMinutes);
    }
  }
}
