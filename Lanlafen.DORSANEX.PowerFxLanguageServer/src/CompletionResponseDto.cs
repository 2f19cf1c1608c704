/*
 * Builds the outgoing JSON-RPC completion response: jsonrpc defaults to "2.0", properties are
 * written as jsonrpc, id, result, and the id keeps the string or number form it arrived in.
 */
using System.Text.Json.Serialization;

namespace Lanlafen.DORSANEX.PowerFxLanguageServer;

// {
//   "jsonrpc": "2.0",
//   "id": "heshY9I10y+zf7kk8y+GmQ==",
//   "result": { "isIncomplete": false, "items": [] }
// }
public sealed class CompletionResponseDto
{
  [JsonPropertyName("jsonrpc")]
  [JsonPropertyOrder(0)]
  public string JsonRpc { get; init; } = "2.0";

  [JsonPropertyName("id")]
  [JsonPropertyOrder(1)]
  public required JsonRpcId Id { get; init; }

  [JsonPropertyName("result")]
  [JsonPropertyOrder(2)]
  public required CompletionResultDto Result { get; init; }
}
