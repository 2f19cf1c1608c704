/*
 * Forwards proxied requests to a DORSANEX Server with a bearer token built from the Host user's
 * SID and name, and replaces a downstream 401 with a 502 carrying a JSON error body. Exceptions
 * thrown here and the 502 itself reach the base class's SendAsync, which turns them into its own
 * error response.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Claims;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Microservice.Middleware;
using DORSANEX.Core.Security;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Web;

internal sealed class DorsanexServerOcelotRequestHandler(
  IApiExceptionHandler exceptionHandler,
  ICurrentUserProvider currentUserProvider,
  IHttpContextAccessor httpContextAccessor,
  IDorsanexServerAccessTokenService accessTokenService,
  ILogger<DorsanexServerOcelotRequestHandler> logger)
  : OcelotRequestHandlerBase(exceptionHandler, currentUserProvider, logger)
{

  private const string DownstreamAuthenticationError =
    "DORSANEX Server rejected the Host credentials. Enrollment may be missing.";

  protected override async Task<HttpResponseMessage> SendRequestAsync(HttpRequestMessage request, CancellationToken cancellationToken) {
    // A missing context or user throws, and the base SendAsync turns the exception into an error
    // response.
    var principal = httpContextAccessor.HttpContext?.User
      ?? throw new InvalidOperationException("The proxied DORSANEX Server request has no Host HTTP context.");
    // Without a SID no token can be made, so the request stops here and never goes downstream.
    var sid = principal.FindFirstValue(ClaimTypes.Sid)
      ?? throw new UnauthorizedAccessException("The authenticated Host principal has no SID.");

    request.Headers.SetLocalizationHeader();
    request.Headers.Authorization = new AuthenticationHeaderValue(
      "Bearer",
      accessTokenService.CreateToken(sid, principal.Identity?.Name));

    var response = await SendDownstreamAsync(request, cancellationToken);
    // Every status but 401 goes back unchanged, and the base class maps failures.
    if (response.StatusCode != HttpStatusCode.Unauthorized)
      return response;

    // The 401 response is replaced rather than returned, so it is disposed here.
    response.Dispose();
    var error = new ExceptionInfo.ExceptionObjectDetail {
      ExceptionMessage = DownstreamAuthenticationError,
      ExceptionGroup = "DorsanexServerAuthentication",
      ExceptionType = nameof(UnauthorizedAccessException)
    };
    // 502 reports the server's refusal of the Host credentials, so the caller's own login is not
    // blamed.
    return new HttpResponseMessage(HttpStatusCode.BadGateway) {
      RequestMessage = request,
      Content = new StringContent(
        JsonConvert.SerializeObject(error),
        Encoding.UTF8,
        "application/json")
    };
  }
}
