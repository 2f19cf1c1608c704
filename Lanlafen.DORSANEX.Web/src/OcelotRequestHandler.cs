/*
 * Sends ordinary microservice requests through the microservice client's impersonation handling.
 * The client gets a callback that sends the request it is given downstream, past the error mapping
 * in the base class.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Microservice.Middleware;
using DORSANEX.Core.Security;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Aldelin.Host.DORSANEX.Analitycs;

namespace Lanlafen.DORSANEX.Web;

internal sealed class OcelotRequestHandler(
  IMicroserviceClient microserviceClient,
  IApiExceptionHandler exceptionHandler,
  ICurrentUserProvider currentUserProvider,
  ILogger<OcelotRequestHandler> logger)
  : OcelotRequestHandlerBase(exceptionHandler, currentUserProvider, logger)
{

  /// <summary>
  /// The request the client passes to the callback is the one sent downstream.
  /// </summary>
  protected override Task<HttpResponseMessage> SendRequestAsync(HttpRequestMessage request, CancellationToken cancellationToken) =>
    microserviceClient.HandleImpersonatedRequestAsync(
      request,
      r => SendDownstreamAsync(r, cancellationToken),
      cancellationToken);
}
