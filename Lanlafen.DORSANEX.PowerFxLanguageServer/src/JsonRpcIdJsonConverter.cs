/*
 * Converts JSON-RPC ids: a string token becomes a string id and a number that fits in a long
 * becomes a number id; anything else, such as 1.5, true or an object, throws JsonException.
 * Writing delegates to JsonRpcId.WriteTo.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Lanlafen.DORSANEX.PowerFxLanguageServer;

public sealed class JsonRpcIdJsonConverter : JsonConverter<JsonRpcId>
{
  public override JsonRpcId Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) =>
    reader.TokenType switch
    {
      JsonTokenType.String => JsonRpcId.FromString(reader.GetString() ?? string.Empty),
      JsonTokenType.Number when reader.TryGetInt64(out var number) => JsonRpcId.FromNumber(number),
      _ => throw new JsonException("JSON-RPC id must be a string or an integer number."),
    };

  public override void Write(Utf8JsonWriter writer, JsonRpcId value, JsonSerializerOptions options) => value.WriteTo(writer);
}
