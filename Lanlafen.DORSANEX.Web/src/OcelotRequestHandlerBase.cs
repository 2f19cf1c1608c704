/*
 * Base for the proxy's delegating handlers: subclasses decide how a request is sent, and SendAsync
 * turns every failed status and exception into a JSON error response. SendDownstreamAsync lets
 * subclasses reach the next handler in the chain.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using DORSANEX.Core.Microservice.Middleware;
using DORSANEX.Core.Security;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Aldelin.Host.DORSANEX.Analitycs;

namespace Lanlafen.DORSANEX.Web;

internal abstract class OcelotRequestHandlerBase(
  IApiExceptionHandler exceptionHandler,
  ICurrentUserProvider currentUserProvider,
  ILogger logger)
  : DelegatingHandler
{

  /// <summary>
  /// 2xx and 304 pass through. Any other status becomes a ServiceResponseException built from the
  /// response. A failed connection becomes MicroserviceIsUnavailableException, and any other
  /// exception is used as it is.
  /// </summary>
  protected sealed override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken) {
    try {
      var response = await SendRequestAsync(request, cancellationToken);
      return response.IsSuccessStatusCode || response.StatusCode == HttpStatusCode.NotModified
        ? response
        : BuildErrorResult(request, await ServiceResponseException.CreateAsync(response));
    }
    catch (HttpRequestException error) {
      return BuildErrorResult(request, new MicroserviceIsUnavailableException(error));
    }
    catch (Exception error) {
      return BuildErrorResult(request, error);
    }
  }

  protected abstract Task<HttpResponseMessage> SendRequestAsync(
    HttpRequestMessage request,
    CancellationToken cancellationToken);

  /// <summary>
  /// The status code and body both come from the exception handler's result for this exception and
  /// the current user's SID.
  /// </summary>
  private HttpResponseMessage BuildErrorResult(HttpRequestMessage request, Exception ex)
  {
    logger.LogError(ex, "Error invoking microservice request '{MicroserviceHttpRequest}'.", request.RequestUri);
    // An anonymous call has no user: its sid stays empty, so the service's answer still comes through.
    currentUserProvider.TryGetCurrentUserSid(out var sid);
    var errorInfo = exceptionHandler.BuildExceptionInfo(ex, sid);
    var jsonString = JsonConvert.SerializeObject(
      errorInfo.ExceptionObject,
      new JsonSerializerSettings { ContractResolver = new CustomContractResolver() });

    // The status code from the handler result is used as is.
    return new HttpResponseMessage((HttpStatusCode)errorInfo.StatusCode)
    {
      Content = new StringContent(jsonString, Encoding.UTF8, "application/json")
    };
  }

  /// <summary>
  /// Calls DelegatingHandler.SendAsync directly, skipping the sealed override above, so a subclass
  /// can send without looping back into the error mapping.
  /// </summary>
  protected Task<HttpResponseMessage> SendDownstreamAsync(HttpRequestMessage request, CancellationToken cancellationToken) =>
    base.SendAsync(request, cancellationToken);
}
