using System;

namespace Lanlafen.DORSANEX.Contracts
{
  /// <summary>
  /// Values of the virtual driver's main snapshot; the property names are the item names.
  /// </summary>
  public class VirtualDriverMainSnapshot
  {
    public MachineMode Mode { get; set; }

    public MachineStateType State { get; set; }

    public double Feedrate { get; set; }

    public double FeedrateOverride { get; set; }

    public double RapidTraverseOverride { get; set; }

    public int ToolNumber { get; set; }

    public string ToolIdent { get; set; }
  }

  /// <summary>
  /// Message snapshot of the virtual driver.
  /// </summary>
  public class VirtualDriverMessageSnapshot
  {
    public string Message { get; set; }
  }

  /// <summary>
  /// Processing program snapshot of the virtual driver.
  /// </summary>
  public class VirtualDriverProcessingProgramSnapshot
  {
    public string ProgramName { get; set; }

    public MachineProgramStatus ProgramState { get; set; }

    public string SubProgramName { get; set; }
  }

  /// <summary>
  /// Spindle snapshot of the virtual driver.
  /// </summary>
  public class VirtualDriverSpindelSnapshot
  {
    public double SpindelLoad { get; set; }

    public bool SpindelHighLoad { get; set; }

    public double SpindelSpeed { get; set; }

    public double SpindelOverride { get; set; }

    public int Gear { get; set; }

    public double MotorSpeed { get; set; }

    public double MotorTemperature { get; set; }
  }

  /// <summary>
  /// Axis snapshot of the virtual driver.
  /// </summary>
  public class VirtualDriverAxisSnapshot
  {
    public double AxisLoad { get; set; }

    public bool AxisHighLoad { get; set; }
  }

  /// <summary>
  /// Machine statistics snapshot of the virtual driver.
  /// </summary>
  public class VirtualDriverMachineStatisticsSnapshot
  {
    public int TotalNumberOfMachinedParts { get; set; }

    public TimeSpan PowerOnPeriod { get; set; }

    public TimeSpan AutomaticOperationTime { get; set; }

    public TimeSpan CuttingTime { get; set; }
  }
}
