/*
 * Handles one raw JSON-RPC message per call. It first tries to read completion details, then
 * passes the message to a new Power Fx LanguageServer built on the scope factory and collects the
 * reply. For completion requests with a blank expression, it then lets LspRequestUtil add the
 * document's known variable names when the reply is empty.
 */
using Microsoft.Extensions.Logging;
using Microsoft.PowerFx.LanguageServerProtocol;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Lanlafen.DORSANEX.PowerFxLanguageServer;

public class PowerFxRequestService<T>(T powerFxScopeFactory, ILogger<PowerFxRequestService<T>> logger)
  where T : PowerFxScopeFactory
{
  private readonly PowerFxScopeFactory powerFxScopeFactory = powerFxScopeFactory;
  private readonly ILogger<PowerFxRequestService<T>> logger = logger;

  public async Task<string[]> HandleRequestAsync(PowerFxLanguageServerRequest request)
  {
    var message = request.Message;
    if (string.IsNullOrWhiteSpace(message))
      throw new ArgumentException("Power Fx language server request message is empty.", nameof(request));

    // A parse failure is only logged: the message still goes to the server, but no names are
    // injected.
    CompletionRequestInfo? completionRequest = null;
    try
    {
      completionRequest = LspRequestUtil.TryParseCompletionRequest(message);
    }
    catch (Exception exception)
    {
      logger.LogWarning(exception, "Failed to parse Power Fx LSP request.");
    }

    List<string> outboundMessages = [];
    // A new server for each call means no server instance state carries over between messages.
    var server = new LanguageServer(powerFxScopeFactory);

    try
    {
      var response = await server.OnDataReceivedAsync(message);
      if (!string.IsNullOrWhiteSpace(response))
        outboundMessages.Add(response);

      if (completionRequest is { IsEmptyExpression: true })
      {
        LspRequestUtil.InjectVariableNamesIfEmpty(
          powerFxScopeFactory.GetNormalizedKnownVariableNames(completionRequest.DocumentUri),
          outboundMessages,
          completionRequest);
      }

      // The result holds the server reply, if it was not blank, plus any response that was
      // appended by injection.
      return outboundMessages.ToArray();
    }
    catch (Exception exception)
    {
      logger.LogWarning(exception, "Failed to handle Power Fx LSP request.");
      throw;
    }
  }
}
