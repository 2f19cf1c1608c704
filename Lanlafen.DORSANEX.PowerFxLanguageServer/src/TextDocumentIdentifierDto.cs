/*
 * Holds the document URI, whose query string carries the expression value that LspRequestUtil
 * reads.
 */
using System.Text.Json.Serialization;

namespace Lanlafen.DORSANEX.PowerFxLanguageServer;

public sealed class TextDocumentIdentifierDto
{
  [JsonPropertyName("uri")]
  public string? Uri { get; init; }
}
