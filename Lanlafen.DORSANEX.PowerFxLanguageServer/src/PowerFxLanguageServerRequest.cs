/*
 * Holds one raw JSON-RPC message; HandleRequestAsync rejects the empty default.
 */
namespace Lanlafen.DORSANEX.PowerFxLanguageServer;

public sealed class PowerFxLanguageServerRequest
{
  public string Message { get; set; } = string.Empty;
}
