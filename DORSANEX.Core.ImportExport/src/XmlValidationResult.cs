/*
 * Accumulates validation errors and warnings. Result starts true and becomes false on the first
 * AddError.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace DORSANEX.Core.ImportExport;

public class XmlValidationResult
{
  private readonly List<string> errors = new List<string>();
  private readonly List<string> warnings = new List<string>();

  public bool Result { get; private set; }

  /// <summary>
  /// Returns a copy, so callers cannot change the stored list.
  /// </summary>
  public string[] Warnings {
    get { return warnings.ToArray(); }
  }

  public string[] Errors {
    get { return errors.ToArray(); }
  }

  public XmlValidationResult()
  {
    Result = true;
  }

  public void AddError(string error)
  {
    Result = false;
    errors.Add(error);
  }

  public void AddWarning(string warning)
  {
    warnings.Add(warning);
  }

  /// <summary>
  /// Merges both lists but leaves Result as it was. Merged errors therefore show up in HasErrors
  /// and not in Result.
  /// </summary>
  public void Append(XmlValidationResult other)
  {
    errors.AddRange(other.Errors);
    warnings.AddRange(other.Warnings);
  }

  public bool HasErrors()
    => errors.Any();

  /// <summary>
  /// Returns an empty string when there are no messages. Otherwise it writes an Errors: and then a
  /// Warnings: heading, each followed by one line per message.
  /// </summary>
  public override string ToString()
  {
    var result = new StringBuilder();
    if (errors.Any()) {
      result.AppendLine("Errors:");
      errors.ForEach(x => result.AppendLine(x));
    }
    if (warnings.Any()) {
      result.AppendLine("Warnings:");
      warnings.ForEach(x => result.AppendLine(x));
    }
    return result.ToString();
  }
}
