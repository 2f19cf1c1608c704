using DORSANEX.Adapter.Tests.CommandHandlers.NcSubProgramEvent;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Provides a compare of program files text (both dorsanex and uploaded)
  /// </summary>
  public interface IProgramCompareService
  {
    /// <summary>
    /// Compares the version of the uploaded program text with the current program.
    /// </summary>
    /// <param name="file">The uploaded program file.</param>
    /// <param name="fileFormat">The uploaded program format.</param>
    /// <param name="downloadProgramData">Current program data</param>
    /// <returns>Program text check result model</returns>
    ProgramTextCheckResult Compare(File file, FileFormat fileFormat, IProgramDataOwner downloadProgramData);

    /// <summary>
    /// Returns diffs of program changes for control program versions
    /// </summary>
    /// <param name="historyItemId">history item id of control program</param>
    ProgramDiffModel DiffControlProgramVersion(long historyItemId);

    /// <summary>
    /// Returns diffs of program changes for subprogram versions
    /// </summary>
    /// <param name="historyItemId">history item id of subprogram</param>
    ProgramDiffModel DiffSubprogramVersion(long historyItemId);
  }
}
