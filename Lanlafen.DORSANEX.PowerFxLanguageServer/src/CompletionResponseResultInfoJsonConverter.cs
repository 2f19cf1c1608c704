/*
 * Reads a completion response's result in either of its forms, an object with an items array or a
 * bare array, and keeps only whether it is empty. The whole value is parsed into a JsonDocument,
 * which moves the reader past it. Writing throws, so the type can only be deserialized.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Lanlafen.DORSANEX.PowerFxLanguageServer;

internal sealed class CompletionResponseResultInfoJsonConverter : JsonConverter<CompletionResponseResultInfo>
{
  public override CompletionResponseResultInfo Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
  {
    using var jsonDocument = JsonDocument.ParseValue(ref reader);
    var root = jsonDocument.RootElement;
    // Examples: {"items":[]} and [] give true; [{}], an object without an items array, or a string
    // give false.
    var isEmptyCompletionResult = root.ValueKind switch
    {
      JsonValueKind.Object when root.TryGetProperty("items", out var items) && items.ValueKind == JsonValueKind.Array => items.GetArrayLength() == 0,
      JsonValueKind.Array => root.GetArrayLength() == 0,
      _ => false,
    };

    return new CompletionResponseResultInfo { IsEmptyCompletionResult = isEmptyCompletionResult };
  }

  public override void Write(Utf8JsonWriter writer, CompletionResponseResultInfo value, JsonSerializerOptions options) =>
    throw new NotSupportedException("CompletionResponseResultInfo is read-only.");
}
