using System;
using System.Collections.Generic;
using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Helpers for cloning entities.
  /// </summary>
  public static class EntityHelper
  {
    /// <summary>
    /// The name of a copy: "&lt;name&gt; - &lt;copy&gt;", with " (2)", " (3)" ... appended while that is
    /// taken among <paramref name="existingNames"/> (compared ignoring case).
    /// </summary>
    public static string GetCopyName(this string name, IEnumerable<string> existingNames, ILocalizationService localizer)
    {
      var copyName = $"{name} - {localizer.Translate("copyNoun")}";
      var takenNames = new HashSet<string>(existingNames, StringComparer.OrdinalIgnoreCase);
      if (!takenNames.Contains(copyName))
        return copyName;

      for (var number = 2; ; number++) {
        var candidate = $"{copyName} ({number})";
        if (!takenNames.Contains(candidate))
          return candidate;
      }
    }
  }
}
