using System.Text.Json.Nodes;
using Lanlafen.DORSANEX.PowerFxLanguageServer;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace FormulaEvaluation.Tests;

public class PowerFxLanguageServerTests
{
  private sealed class DeclaredVariablesScopeFactory() : PowerFxScopeFactory(NullLogger.Instance)
  {
    /// <summary>The names come from the URI's declaredVars query, as the editor sends them.</summary>
    protected override string[] GetKnownVariableNames(string documentUri)
      => (LspRequestUtil.GetQueryValue(LspRequestUtil.ParseQuery(documentUri), "declaredVars") ?? "").Split(',');
  }

  [Fact]
  public async Task Completion_offers_the_declared_variables_quoted()
  {
    var service = new PowerFxRequestService<DeclaredVariablesScopeFactory>(new DeclaredVariablesScopeFactory(),
      NullLogger<PowerFxRequestService<DeclaredVariablesScopeFactory>>.Instance);
    var request = """
      {"jsonrpc":"2.0","id":7,"method":"textDocument/completion",
       "params":{"textDocument":{"uri":"powerfx://report/r.pfx/editor?declaredVars=spindle_load,feed&expression=sp"},"position":{"line":0,"character":2}}}
      """;

    var replies = await service.HandleRequestAsync(new PowerFxLanguageServerRequest { Message = request });

    var reply = JsonNode.Parse(Assert.Single(replies))!;
    Assert.Equal(7, (int)reply["id"]!);
    var item = Assert.Single(reply["result"]!["items"]!.AsArray());
    Assert.Equal("'spindle_load'", (string)item!["label"]!);
  }
}
