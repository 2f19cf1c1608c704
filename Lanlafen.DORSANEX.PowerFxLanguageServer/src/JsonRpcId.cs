/*
 * Represents a JSON-RPC id that remembers whether it was a string or an integer, so a response can
 * echo it in the same form and matching can compare it exactly. Values are created only through
 * FromString or FromNumber. Equality, hashing, text and JSON writing all branch on that kind
 * first, and JsonRpcIdJsonConverter uses WriteTo for output.
 */
using System;
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Lanlafen.DORSANEX.PowerFxLanguageServer;

[JsonConverter(typeof(JsonRpcIdJsonConverter))]
public sealed class JsonRpcId : IEquatable<JsonRpcId>
{
  /// <summary>
  /// Selects which of the two value fields is meaningful; the other keeps its default.
  /// </summary>
  private readonly JsonRpcIdKind kind;
  private readonly string? stringValue;
  private readonly long numberValue;

  private JsonRpcId(string value)
  {
    kind = JsonRpcIdKind.String;
    stringValue = value;
  }

  private JsonRpcId(long value)
  {
    kind = JsonRpcIdKind.Number;
    numberValue = value;
  }

  private enum JsonRpcIdKind
  {
    String,
    Number,
  }

  public static JsonRpcId FromString(string value) => new(value ?? throw new ArgumentNullException(nameof(value)));

  public static JsonRpcId FromNumber(long value) => new(value);

  /// <summary>
  /// String "1" and number 1 are unequal because the kinds must match; strings compare ordinally,
  /// so case differences count.
  /// </summary>
  public bool Equals(JsonRpcId? other) => other != null && kind == other.kind &&
    kind switch
    {
      JsonRpcIdKind.String => string.Equals(stringValue, other.stringValue, StringComparison.Ordinal),
      JsonRpcIdKind.Number => numberValue == other.numberValue,
      _ => false,
    };

  public override bool Equals(object? obj) => obj is JsonRpcId value && Equals(value);

  /// <summary>
  /// Hashes the kind together with the value so that it agrees with Equals.
  /// </summary>
  public override int GetHashCode() => kind switch
  {
    JsonRpcIdKind.String => HashCode.Combine(kind, StringComparer.Ordinal.GetHashCode(stringValue ?? string.Empty)),
    JsonRpcIdKind.Number => HashCode.Combine(kind, numberValue),
    _ => 0,
  };

  /// <summary>
  /// Text only: string "7" and number 7 both give "7", so this cannot replace Equals when matching
  /// ids.
  /// </summary>
  public override string ToString() => kind switch
  {
    JsonRpcIdKind.String => stringValue ?? string.Empty,
    JsonRpcIdKind.Number => numberValue.ToString(CultureInfo.InvariantCulture),
    _ => string.Empty,
  };

  internal void WriteTo(Utf8JsonWriter writer)
  {
    switch (kind)
    {
      case JsonRpcIdKind.String:
        writer.WriteStringValue(stringValue);
        break;
      case JsonRpcIdKind.Number:
        writer.WriteNumberValue(numberValue);
        break;
      default:
        throw new JsonException("Unsupported JSON-RPC id kind.");
    }
  }

  /// <summary>
  /// A null left side equals only a null right side.
  /// </summary>
  public static bool operator ==(JsonRpcId? left, JsonRpcId? right) => left?.Equals(right) ?? right is null;
  public static bool operator !=(JsonRpcId? left, JsonRpcId? right) => !(left == right);
}
