using System.Text.Json.Serialization;

namespace Lanlafen.DORSANEX.PowerFxLanguageServer;

// {
//   "jsonrpc": "2.0",
//   "id": "s9xY8Tz9xIqJud+SAStfiw==",
//   "result": { "isIncomplete": true, "items": [] }
// }
// OR
// {
//   "jsonrpc": "2.0",
//   "id": "GydP+RsYlEmKOSpRuWJN8g==",
//   "result": []
// }
public sealed class CompletionResponseProbeDto
{
  /// <summary>
  /// Both fields are nullable so any outbound message can be probed without failing on shape.
  /// </summary>
  [JsonPropertyName("id")]
  public JsonRpcId? Id { get; init; }

  [JsonPropertyName("result")]
  [JsonConverter(typeof(CompletionResponseResultInfoJsonConverter))]
  public CompletionResponseResultInfo? Result { get; init; }
}
