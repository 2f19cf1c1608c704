// Stand-in for Microsoft.PowerFx.LanguageServerProtocol's LanguageServer: takes one JSON-RPC message from
// a formula editor and returns the reply. It answers "initialize" and "textDocument/completion"; the
// formula is the "expression" query value of the document URI. Notifications get no reply, other requests
// a method-not-found error.
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Web;
using Microsoft.PowerFx.Core;
using Microsoft.PowerFx.Intellisense;

namespace Microsoft.PowerFx.LanguageServerProtocol;

public class LanguageServer
{
  private readonly IPowerFxScopeFactory scopeFactory;

  public LanguageServer(IPowerFxScopeFactory scopeFactory) => this.scopeFactory = scopeFactory;

  /// <summary>Returns the reply to the message, or an empty string when it needs none.</summary>
  public Task<string> OnDataReceivedAsync(string jsonRpcPayload)
  {
    JsonNode message;
    try
    {
      message = JsonNode.Parse(jsonRpcPayload);
    }
    catch (JsonException exception)
    {
      return Task.FromResult(Error(null, -32700, "Parse error: " + exception.Message));
    }

    if (message is not JsonObject)
      return Task.FromResult(Error(null, -32600, "Invalid request: a JSON-RPC message is an object."));
    var id = message["id"];
    var method = (string)message["method"];
    if (id == null)
      return Task.FromResult(string.Empty);

    return Task.FromResult(method switch
    {
      "initialize" => Reply(id, new JsonObject
      {
        ["capabilities"] = new JsonObject { ["completionProvider"] = new JsonObject { ["triggerCharacters"] = new JsonArray(".", "'") } }
      }),
      "textDocument/completion" => Completion(id, message["params"]),
      _ => Error(id, -32601, $"Method not found: {method}")
    });
  }

  private string Completion(JsonNode id, JsonNode parameters)
  {
    try
    {
      return Reply(id, Complete(parameters));
    }
    catch (Exception exception) when (exception is JsonException or FormatException or InvalidOperationException)
    {
      return Error(id, -32602, "Invalid params: " + exception.Message);
    }
  }

  /// <summary>LSP positions count lines and characters; they are turned into an offset in the formula.</summary>
  private JsonObject Complete(JsonNode parameters)
  {
    var documentUri = (string)parameters?["textDocument"]?["uri"] ?? throw new JsonException("textDocument.uri is missing.");
    var expression = HttpUtility.ParseQueryString(new Uri(documentUri).Query)["expression"] ?? string.Empty;
    var line = (int?)parameters["position"]?["line"] ?? 0;
    var character = (int?)parameters["position"]?["character"] ?? expression.Length;

    var offset = 0;
    for (var i = 0; i < line && offset < expression.Length; i++)
      offset = expression.IndexOf('\n', offset) is var end and >= 0 ? end + 1 : expression.Length;
    offset = Math.Min(offset + character, expression.Length);

    var result = scopeFactory.GetOrCreateInstance(documentUri).Suggest(expression, offset);
    var items = new JsonArray();
    foreach (var suggestion in result.Suggestions)
      items.Add(new JsonObject
      {
        ["label"] = suggestion.DisplayText.Text,
        ["kind"] = suggestion.Kind switch { SuggestionKind.Global => 6, SuggestionKind.Enum => 13, _ => 20 },
        ["insertText"] = suggestion.DisplayText.Text
      });
    return new JsonObject { ["isIncomplete"] = false, ["items"] = items };
  }

  private static string Reply(JsonNode id, JsonNode result)
    => new JsonObject { ["jsonrpc"] = "2.0", ["id"] = id.DeepClone(), ["result"] = result }.ToJsonString();

  private static string Error(JsonNode id, int code, string text)
    => new JsonObject { ["jsonrpc"] = "2.0", ["id"] = id?.DeepClone(), ["error"] = new JsonObject { ["code"] = code, ["message"] = text } }.ToJsonString();
}
