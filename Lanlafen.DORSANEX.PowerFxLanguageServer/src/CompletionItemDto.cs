/*
 * Declares one LSP completion item as it is serialized into responses, with label, kind,
 * insertText and sortText always written in that order because of the property order attributes.
 */
using System.Text.Json.Serialization;

namespace Lanlafen.DORSANEX.PowerFxLanguageServer;

public sealed class CompletionItemDto
{
  [JsonPropertyName("label")]
  [JsonPropertyOrder(0)]
  public required string Label { get; init; }

  [JsonPropertyName("kind")]
  [JsonPropertyOrder(1)]
  public int Kind { get; init; }

  [JsonPropertyName("insertText")]
  [JsonPropertyOrder(2)]
  public required string InsertText { get; init; }

  [JsonPropertyName("sortText")]
  [JsonPropertyOrder(3)]
  public required string SortText { get; init; }
}
