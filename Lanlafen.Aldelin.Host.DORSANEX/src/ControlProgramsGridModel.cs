/*
 * Grid row built from a control-program entity by the base model. It adds work centers, active and
 * deployed flags, and program file details.
 */
using System;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ControlProgramsGridModel : ReferenceBookOfControlProgramsModel
{
  public ControlProgramWorkcenterDto[] WorkCenters { get; set; }
  public bool Active { get; set; }
  public bool Deployed { get; set; }
  public string ProgramFileName { get; set; }
  public DateTimeOffset? FileModificationDate { get; set; }
  public ControlProgramsGridModel(ReferenceBookOfControlPrograms controlProgram) : base(controlProgram)
  {
  }
}
