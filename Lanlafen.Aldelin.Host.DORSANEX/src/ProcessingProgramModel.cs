/*
 * Describes a processing program: its main program, number, status and timestamp, plus the program
 * and product names, version numbers, product version id, technology version and metatags. The
 * version numbers and the product version id are nullable, so they may be absent.
 */
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class ProcessingProgramModel
  {
    public string MainProgram { get; set; }
    public int Number { get; set; }
    public MachineProgramStatus Status { get; set; }
    public DateTimeOffset Timestamp { get; set; }
    public string ProgramName { get; set; }
    public int? ProgramVersionNumber { get; set; }
    public string ProductCode { get; set; }
    public string ProductName { get; set; }
    public int? ProductVersionNumber { get; set; }
    public long? ProductVersionId { get; set; }
    public string TechnologyVersionName { get; set; }
    public MetatagModel[] Metatags { get; set; }
  }
}
