/*
 * Compares control-program texts and builds before/after views of program versions from history.
 * Compare first returns early when both data are null or the two hashes are equal. Otherwise it
 * turns both sides into readable text with DorsanexFileManager and runs a character diff that
 * treats pure-whitespace edits as insignificant. The two Diff methods read a ChangeValue history
 * item, get the file format from the owning version, and decode the base64 Data field of the old
 * and new values.
 */
using NcSubProgramEvent = DORSANEX.Adapter.Tests.CommandHandlers.NcSubProgramEvent;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.FileManager;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;
public class UnknownFunctionException : Exception {
  public UnknownFunctionException(string function, int args) : base($"Unknown function {function} or unsupported arguments count {args}") {
    Data.Add("function", function);
    Data.Add("args", args);
  }
}
public class UnknownOperatorException : Exception {
  public UnknownOperatorException(string @operator) : base($"Unknown operator {@operator}") {
    Data.Add("operator", @operator);
  }
}
public class ProgramCompareService : IProgramCompareService
{
  public ProgramTextCheckResult Compare(File file, FileFormat fileFormat,
      NcSubProgramEvent.IProgramDataOwner downloadProgramData) {
    ArgumentNullException.ThrowIfNull(file, nameof(file));
    ArgumentNullException.ThrowIfNull(downloadProgramData, nameof(downloadProgramData));
    if (file.Data == null && downloadProgramData.Data == null) {
      return ProgramTextCheckResult.ProgramTextEquals;
    }

    // Equal hashes return before any decoding, so identical files never reach the diff.
    if (file.Hash == downloadProgramData.Hash) {
      return ProgramTextCheckResult.ProgramTextEquals;
    }

    // Each side is decoded with its own format: the caller's fileFormat for file, and the owner's
    // Format for the downloaded data.
    var firstProgramText = DorsanexFileManager.GetHumanReadableText(file.Data, fileFormat);
    var secondProgramText = DorsanexFileManager.GetHumanReadableText(downloadProgramData.Data, downloadProgramData.Format);
    return CompareProgramTexts(firstProgramText, secondProgramText);
  }

  /// <summary>
  /// Only inserted or deleted fragments matter. If every one is whitespace the result is ProgramTextDiffersInsignificantly,
  /// e.g. "G0 X1" against "G0  X1" yields one inserted space.
  /// </summary>
  private static ProgramTextCheckResult CompareProgramTexts(string text1, string text2) {
    var dmp = new DiffMatchPatch();
    // The third argument turns on the line-level pre-pass of diff-match-patch, which speeds up
    // long texts.
    var diffs = dmp.DiffMain(text1, text2, true);
    var filteredDiffs = diffs.Where(x => x.operation != Operation.EQUAL);

    // The filtered sequence is materialised once, so that Any and Count below do not each run the
    // Where again.
    var diffs1 = filteredDiffs as Diff[] ?? filteredDiffs.ToArray(); 
    if (!diffs1.Any()) {
      return ProgramTextCheckResult.ProgramTextEquals;
    }

    // A real change such as "G0 X1" against "G1 X1" gives the non-blank fragments "0" and "1", so
    // the count is 2 and the result is ProgramTextDiffers.
    var nonEmptyDifferencesCount = diffs1.Count(x => !string.IsNullOrWhiteSpace(x.text));
    if (nonEmptyDifferencesCount <= 0)
    {
      return ProgramTextCheckResult.ProgramTextDiffersInsignificantly;
    }

    return ProgramTextCheckResult.ProgramTextDiffers;
  }

  public ProgramDiffModel DiffControlProgramVersion(long historyItemId) {
    // The lambda gets the history item's owner Id and loads it as a control-program version, only
    // to read its file format.
    return Diff(historyItemId, ownerId => {
      var version = Query.Single<VersionOfControlProgram>(ownerId);
      return version.FileFormat;
    });
  }

  public ProgramDiffModel DiffSubprogramVersion(long historyItemId) {
    return Diff(historyItemId, ownerId => {
      var version = Query.Single<SubprogramVersion>(ownerId);
      return version.FileFormat;
    });
  }

  /// <summary>
  /// Returns null for any history item that is not a ChangeValue, and when both decoded texts are
  /// empty; the public Diff methods pass that null through.
  /// </summary>
  private static ProgramDiffModel? Diff(long historyItemId, Func<long, FileFormat> getFileFormat) {
    var item = Query.Single<HistoryItem>(historyItemId);
    if (item.ItemType != HistoryItemType.ChangeValue) {
      return null;
    }

    // Old and new values are decoded with the owner's current file format.
    var fileFormat = getFileFormat(item.Owner.Id);
    var oldValue = item.GetOldValue();
    var newValue = item.GetValue();
    var oldText = GetProgramText(oldValue, fileFormat);
    var newText = GetProgramText(newValue, fileFormat);
    if (string.IsNullOrEmpty(oldText) && string.IsNullOrEmpty(newText)) {
      return null;
    }

    return new ProgramDiffModel {
      OriginalValue = oldText,
      ModifiedValue = newText,
    };
  }

  private static string GetProgramText(object value, FileFormat fileFormat) {
    // Any value that is not a HistoryEntity, null included, becomes an empty text.
    if (value is not HistoryEntity { } versionOfControlProgram) {
      return string.Empty;
    }

    // A missing Data field, or no fields at all (a removed file's), gives an empty string; a value
    // that is not base64 makes FromBase64String throw.
    var dataBody = versionOfControlProgram.Fields?.FirstOrDefault(x => x.FieldName == "Data")?.Value.ToString() ??
                   string.Empty;
    return DorsanexFileManager.GetHumanReadableText(Convert.FromBase64String(dataBody), fileFormat);
  }
}
