using System.Text.RegularExpressions;
using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.Base;

/// <summary>
/// Static translation entry point; until DefaultLocalizer is set, keys come back unchanged.
/// </summary>
public static class ResourceManager
{
    public static ILocalizationService DefaultLocalizer;

    public static string GetString(string name, params object[] parameters)
    {
        if (string.IsNullOrEmpty(name) || DefaultLocalizer == null)
        {
            return name;
        }

        // The lookup uses the normalized key, but on failure the original name is returned, not
        // the normalized one.
        return DefaultLocalizer.TryTranslate(NormalizeString(name), out var translatedString, parameters)
            ? translatedString
            : name;
    }

    public static string GetString(string name)
    {
        return GetString(name, []);
    }

    /// <summary>
    /// An enum member's key is its type name and member name, each with a lowercase first letter,
    /// joined by an underscore: JobStatus.New is looked up as "jobStatus_new".
    /// </summary>
    public static string GetString(Type type, string name)
    {
        return GetString($"{char.ToLowerInvariant(type.Name[0])}{type.Name[1..]}_{char.ToLowerInvariant(name[0])}{name[1..]}");
    }
    
    public static string NormalizeString(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            return str;
        }
        // Spaces, apostrophes, parentheses and slashes each become an underscore, e.g. "Save
        // (draft)" becomes "Save__draft_".
        Regex rgx = new Regex("[ '()/ ]");
        return rgx.Replace(str, "_");    
    }
}
