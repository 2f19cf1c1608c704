/*
 * Builds a new options instance on each call. It uses web defaults with camelCase names, leaves
 * out nulls when writing, and matches names case-insensitively on reading. It adds both custom
 * converters and writes enums as camelCase strings that also accept numbers.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Yandex.Messenger.Transport.Json;

internal static class JsonDefaults
{
    public static JsonSerializerOptions Create() => new(JsonSerializerDefaults.Web)
    {
        DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
        PropertyNameCaseInsensitive = true,
        WriteIndented = false,
        Converters =
        {
            new SuggestButtonsJsonConverter(),
            new ImageGroupsJsonConverter(),
            new JsonStringEnumConverter(JsonNamingPolicy.CamelCase, allowIntegerValues: true),
        },
    };
}
