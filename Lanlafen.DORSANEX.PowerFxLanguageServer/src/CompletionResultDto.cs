/*
 * Builds the LSP completion list body; Items defaults to an empty array, so an unset list
 * serializes as [] rather than null.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Lanlafen.DORSANEX.PowerFxLanguageServer;

public sealed class CompletionResultDto
{
  [JsonPropertyName("isIncomplete")]
  [JsonPropertyOrder(0)]
  public bool IsIncomplete { get; init; }

  [JsonPropertyName("items")]
  [JsonPropertyOrder(1)]
  public IReadOnlyCollection<CompletionItemDto> Items { get; init; } = Array.Empty<CompletionItemDto>();
}
