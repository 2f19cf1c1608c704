/*
 * Implements IRenamer over a localization service and caches each translation in a dictionary, so
 * each distinct input string reaches the service only once per instance.
 */
using System.Collections.Generic;
using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX.Excel {
  public sealed class LocalizerRenamer: IRenamer
  {
    private readonly Dictionary<string, string> localizedValues = new();
    
    private readonly ILocalizationService localizer;

    public string GetLocalizedValue(string s)
    {
      string value;
      // On a miss, translate once and store the result so later calls skip the service.
      if (!localizedValues.TryGetValue(s, out value)) {
        value = localizer.Translate(s);
        localizedValues.Add(s, value);
      }

      return value;
    }

    public LocalizerRenamer(ILocalizationService localizer)
    {
      this.localizer = localizer;
    }
  }
}
