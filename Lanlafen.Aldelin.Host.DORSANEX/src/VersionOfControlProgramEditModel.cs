/*
 * Edit model for a control program version that adds file details, acceptance and parameter set
 * links to the base version fields. Linked subprograms are flattened to their id, their name and
 * the ids of their own parameter set links.
 */
using System;
using System.Linq;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class VersionOfControlProgramLinkToSubprogram
{
  public long SubprogramId { get; set; }
  public string SubprogramName { get; set; } = null!;
  /// <summary>
  /// Defaults to null, unlike the array properties of the edit model, so it must be assigned when
  /// built outside the constructor below.
  /// </summary>
  public long[] LinkedParametersSets { get; set; } = null!;
}

public class VersionOfControlProgramEditModel : VersionEditModel
{
  public int NumberOfProducts { get; set; }
  public string? FileName { get; set; }
  public FileFormat? FileFormat { get; set; }
  public DateTimeOffset? FileModificationDate { get; set; }
  public bool IsFileUploaded { get; set; }
  public bool IsAccepted { get; set; }
  public long[] LinkedParameterSets { get; set; } = [];

  public VersionOfControlProgramLinkToSubprogram[] LinkedSubprograms { get; set; } = [];

  public VersionOfControlProgramEditModel()
  {
  }

  public VersionOfControlProgramEditModel(VersionOfControlProgram version)
    : base(version)
  {
    this.NumberOfProducts = version.NumberOfProducts;
    this.FileName = version.FileName;
    this.FileFormat = version.FileFormat;
    this.FileModificationDate = version.FileModificationDate;
    // Only whether a file exists is kept, not its content.
    this.IsFileUploaded = version.File is not null;
    this.IsAccepted = version.IsAccepted;
    this.LinkedParameterSets = version.LinkedParameterSets.Select(x => x.ParametersSet.Id).ToArray();
    // A subprogram with two parameter set links becomes one entry whose LinkedParametersSets holds
    // those two ids.
    this.LinkedSubprograms = version.LinkedSubprograms
      .ToArray()
      .Select(x => new VersionOfControlProgramLinkToSubprogram
      {
        SubprogramId = x.Subprogram.Id,
        SubprogramName = x.Subprogram.Name,
        LinkedParametersSets = x.ParametersSetLinks
          .ToArray()
          .Select(link => link.ParametersSet.Id)
          .ToArray()
      })
      .ToArray();
  }
}
