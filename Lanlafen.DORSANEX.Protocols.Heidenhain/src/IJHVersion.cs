/*
 * Returns NC software versions and the SIK string by delegating to a command object chosen once at
 * construction: the iTNC one for DNC_CNC_TYPE_ITNC, the NCK one for every other CNC type.
 */
using Lanlafen.DORSANEX.Protocols.Heidenhain;

namespace Lanlafen.DORSANEX.Protocols.Heidenhain
{
  public class IJHVersion : MachineInProcessChildBase, IVersionCommands
  {
    private readonly IVersionCommands _commands;
    internal IJHVersion(DNC_INTERFACE_OBJECT type, JHMachineInProcess machineInProcess) : base(type, machineInProcess)
    {
      _commands = machineInProcess.cncType == DNC_CNC_TYPE.DNC_CNC_TYPE_ITNC
                    ? (IVersionCommands)new VersionITNC(machineInProcess)
                    : (IVersionCommands)new VersionNCK(machineInProcess);
      
    }
    public JHSoftwareVersionList GetVersionNcSoftware()
    {
      return _commands.GetVersionNcSoftware();
    }

    public string GetSik()
    {
      return _commands.GetSik();
    }
  }
}
