/*
 * Names a program and its channel, with optional driver-specific extra details.
 */
namespace Lanlafen.DORSANEX.Contracts;

public class ProgramInfo
{
  public string ProgramName { get; set; }

  public int Channel { get; set; }

  public ProgramExtraInfo ExtraInfo { get; set; }

}
