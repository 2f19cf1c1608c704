/*
 * Lightweight projection of a control program version to its ids, program name, version number and
 * product count, with a parameterless constructor that leaves defaults.
 */
using System.ComponentModel.DataAnnotations;
using Lanlafen.Orm;
using Lanlafen.DORSANEX.Host.Contracts;
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class VesrionOfControlProgramSimple
  {
    public long VersionId { get; set; }
    public long ControlProgramId { get; set; }
    public string ControlProgramName { get; set; } = null!;
    public int VersionNumber { get; set; }

    /// <summary>
    /// Validation allows 1 up to int.MaxValue; the constructor copies the version's value
    /// unchecked.
    /// </summary>
    [Range(1, int.MaxValue)]
    public int NumberOfProducts { get; set; }

    public VesrionOfControlProgramSimple(VersionOfControlProgram versionOfControlProgram)
    {
      this.VersionId = versionOfControlProgram.Id;
      this.ControlProgramName = versionOfControlProgram.ControlProgram.Name;
      this.NumberOfProducts = versionOfControlProgram.NumberOfProducts;
      this.VersionNumber = versionOfControlProgram.VersionNumber;
      this.ControlProgramId = versionOfControlProgram.ControlProgram.Id;
    }

    public VesrionOfControlProgramSimple()
    {
    }
  }
}
