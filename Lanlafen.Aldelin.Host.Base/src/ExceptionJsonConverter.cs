/*
 * Serializes exceptions as flat JSON objects built through reflection; reading is not supported.
 * WriteJson writes a type entry, then walks the runtime type's public properties, drops the
 * debug-only ones unless IsDebug is set, and adds each non-null value under a camel-cased key.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Lanlafen.Aldelin.Host.Base;

/// <summary>
/// Write-only converter that turns any exception into an object with its type name and each
/// readable non-null public property; stack trace, target site and source only when IsDebug is set.
/// </summary>
public class ExceptionJsonConverter : JsonConverter
{
    public bool IsDebug { get; set; }

    public override bool CanConvert(Type objectType)
    {
        return typeof(Exception).IsAssignableFrom(objectType);
    }

    public override object ReadJson(JsonReader reader, Type objectType, object? existingValue, JsonSerializer serializer) =>
        throw new NotSupportedException("ExceptionJsonConverter doesn’t support reading");

    public override void WriteJson(JsonWriter writer, object? value, JsonSerializer serializer)
    {
        if (value == null)
        {
            writer.WriteNull();
            return;
        }
        var exceptionType = value.GetType();
        var innerObject = new JObject
        {
            {"type", exceptionType.Name},
        };

        // The runtime type's properties are used, so members declared on derived exceptions are
        // written alongside Message, Data and InnerException.
        var exceptionTypeProperties = exceptionType.GetProperties();
        foreach (var exceptionProperty in exceptionTypeProperties)
        {
            if(exceptionProperty.CanRead && (IsDebug || (exceptionProperty.Name != nameof(Exception.StackTrace)
                && exceptionProperty.Name != nameof(Exception.TargetSite)
                && exceptionProperty.Name != nameof(Exception.Source))))
            {
                var propertyValue = exceptionProperty.GetValue(value, null);
                if (propertyValue != null)
                {
                    // Only the first letter is lowered, so StackTrace becomes stackTrace. Values
                    // go through JToken.FromObject with the same serializer, so nested values use
                    // that serializer's settings and converters.
                    innerObject.Add(
                        $"{char.ToLowerInvariant(exceptionProperty.Name[0])}{exceptionProperty.Name[1..]}",
                        JToken.FromObject(propertyValue, serializer));
                }
            }
        }
        var t = (JToken)innerObject;
        t.WriteTo(writer);
    }
}
