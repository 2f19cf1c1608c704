/*
 * Binds the textDocument part of completion params; a missing textDocument stays null, which makes
 * the request unusable for injection.
 */
using System.Text.Json.Serialization;

namespace Lanlafen.DORSANEX.PowerFxLanguageServer;

// {
//   "params": {
//     "textDocument": {
//       "uri": "powerfx://report/az0zy00y0y0k0b0bb0a8xh.pfx/editor?declaredVars=market_atr30_us_count,market_atr30_eu_count&expression="
//     }
//   }
// }
public sealed class CompletionRequestParamsDto
{
  [JsonPropertyName("textDocument")]
  public TextDocumentIdentifierDto? TextDocument { get; init; }
}
