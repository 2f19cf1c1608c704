/*
 * Binds an incoming JSON-RPC request. Every property is nullable, so other methods and id-less
 * notifications still deserialize and are sorted out by TryParseCompletionRequest. Params is bound
 * as completion params whatever the method.
 */
using System.Text.Json.Serialization;

namespace Lanlafen.DORSANEX.PowerFxLanguageServer;

// {
//   "params": {
//     "textDocument": {
//       "uri": "powerfx://report/az0zy00y0y0k0b0bb0a8xh.pfx/editor?declaredVars=market_atr30_us_count,market_atr30_eu_count&expression="
//     }
//   },
//   "jsonrpc": "2.0",
//   "id": "heshY9I10y+zf7kk8y+GmQ==",
//   "method": "textDocument/completion"
// }
public sealed class JsonRpcRequestDto
{
  [JsonPropertyName("jsonrpc")]
  public string? JsonRpc { get; init; }

  [JsonPropertyName("id")]
  public JsonRpcId? Id { get; init; }

  [JsonPropertyName("method")]
  public string? Method { get; init; }

  [JsonPropertyName("params")]
  public CompletionRequestParamsDto? Params { get; init; }
}
