/*
 * Serves localized strings from JSON files under i18n in the application directory:
 * i18n/localization.json holds culture-neutral entries and i18n/<language>/localization.json holds
 * entries per language. The factory hands out one shared JsonStringLocalizer for every resource
 * type, so all keys share one namespace. Lookups walk from CurrentUICulture through its parents,
 * and each file is read once and then kept in memory.
 */
using System.Collections.Concurrent;
using System.Collections.Frozen;
using System.Globalization;
using System.Text.Json;
using Microsoft.Extensions.Localization;

namespace DORSANEX.Core.Localization;

public sealed class JsonStringLocalizerFactory : IStringLocalizerFactory
{
    private readonly JsonStringLocalizer localizer = new JsonStringLocalizer(Path.Combine(AppContext.BaseDirectory, "i18n"));

    public IStringLocalizer Create(Type resourceSource) => localizer;
    public IStringLocalizer Create(string baseName, string location) => localizer;
}

internal sealed class JsonStringLocalizer(string resourcesDirectory) : IStringLocalizer
{
    private readonly ConcurrentDictionary<string, Lazy<FrozenDictionary<string, string>>> resources = new();

    public LocalizedString this[string name]
    {
        get
        {
            string value = Find(name);
            // A missing key returns the key itself as the value, flagged ResourceNotFound.
            return new LocalizedString(name, value ?? name, value == null);
        }
    }

    public LocalizedString this[string name, params object[] arguments]
    {
        get
        {
            LocalizedString format = this[name];
            return format.ResourceNotFound
                ? format
                : new LocalizedString(name, string.Format(CultureInfo.CurrentCulture, format.Value, arguments), false);
        }
    }

    public IEnumerable<LocalizedString> GetAllStrings(bool includeParentCultures) => LoadForCurrentCulture()
        .Select(pair => new LocalizedString(pair.Key, pair.Value, false));

    private string Find(string key)
    {
        // For ru-RU this checks ru-RU, then ru, both mapping to i18n/ru/localization.json, and
        // stops at the invariant culture, whose name is empty.
        for (var culture = CultureInfo.CurrentUICulture; !string.IsNullOrEmpty(culture.Name); culture = culture.Parent)
        {
            if (LoadFile(culture.Name).TryGetValue(key, out var result))
                return result;
        }
        return LoadFile("").TryGetValue(key, out var nonCultureResult) ? nonCultureResult : null;
    }

    private Dictionary<string, string> LoadForCurrentCulture()
    {
        Dictionary<string, string> result = new();
        var culture = CultureInfo.CurrentUICulture;
        // The stack reverses the parent chain so general cultures are applied first and more
        // specific ones overwrite them; the neutral file only fills keys still missing.
        var stack = new Stack<string>();
        while (!string.IsNullOrEmpty(culture.Name))
        {
            stack.Push(culture.Name);
            culture = culture.Parent;
        }
        while (stack.Count > 0)
        {
            var cultureData = LoadFile(stack.Pop());
            foreach (var (key, value) in cultureData)
                result[key] = value;
        }
        foreach (var (key, value) in LoadFile(""))
            result.TryAdd(key, value);
        return result;
    }

    private FrozenDictionary<string, string> LoadFile(string culture)
    {
        var resourcePath = string.IsNullOrEmpty(culture)
            ? Path.Combine(resourcesDirectory, "localization.json")
            : Path.Combine(resourcesDirectory, culture.Split('-').First(), "localization.json");
        // Lazy with ExecutionAndPublication makes concurrent first requests for one path read the
        // file only once.
        var foundFile = resources.GetOrAdd(resourcePath, resourcePath => new Lazy<FrozenDictionary<string, string>>(() => ReadFile(resourcePath), LazyThreadSafetyMode.ExecutionAndPublication));
        return foundFile.Value;
    }

    private static FrozenDictionary<string, string> ReadFile(string path)
    {
        // A missing file yields an empty dictionary, which is cached, so a file added later is not
        // seen.
        if (!File.Exists(path))
            return FrozenDictionary<string, string>.Empty;
        var dictionary = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))?.ToFrozenDictionary(StringComparer.Ordinal);
        return dictionary ?? FrozenDictionary<string, string>.Empty;
    }
}
