/*
 * Holds messages keyed by culture name. GetLocalizedMessage tries the current culture, then the
 * system culture, then any first value, and returns null when empty. A null source dictionary
 * gives an empty instance.
 */
using System.Linq;
using System.Collections.Generic;
using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class LocalizedMessageDictionary : Dictionary<string, string>
  {
    public LocalizedMessageDictionary()
    {
    }

    public LocalizedMessageDictionary(IDictionary<string, string> from)
      : base(from ?? new Dictionary<string, string>())
    {
    }

    public string GetLocalizedMessage()
    {
      var cultures = new[] {LocalizationManager.CurrentCulture.Name, LocalizationManager.SystemCulture.Name};
      var key = cultures.FirstOrDefault(ContainsKey);
      return key != null ? this[key] : Values.FirstOrDefault();
    }
  }
}
