/*
 * Forwards a request to a microservice on behalf of a user. It attaches a per-host, per-user
 * access token, a UserId header and the current UI language, then runs the caller's handler. Any
 * version header in the reply is passed on to the settings service. A token is built only when
 * none is stored for the host and Sid, from the microservice's advertised permissions filtered by
 * the user's rights.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using DORSANEX.Core.DependencyInjection;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.DORSANEX.Web
{
	public class MicroserviceClient : IMicroserviceClient
	{
		private readonly IJwtTokenFactory jwtTokenFactory;
		private readonly Lanlafen.Aldelin.Host.Base.IMicroserviceAdapter remoteMicroservice;
		private readonly IMicroserviceAccessTokenStorage accessTokenStorage;
		private readonly IInScopeExecutor<IMicroserviceSettingsService> microserviceExecutor;
		private readonly IHttpClientFactory httpClientFactory;
		private readonly ISecurityPermissionService securityPermissionService;

		public async Task<HttpResponseMessage> HandleImpersonatedRequest(
			HttpRequestMessage originalRequest,
			MicroserviceUserInfo userInfo,
			Func<HttpRequestMessage, Task<HttpResponseMessage>> microserviceMessageHandler, CancellationToken cancellationToken)
		{
			// creating destination
			var remoteUri = originalRequest.RequestUri;
			// Only the scheme, host and port are kept, so requests to different paths on the same
			// server share one token cache key.
			var builder = new UriBuilder(remoteUri.Scheme, remoteUri.Host, remoteUri.Port);
			var host = builder.Uri.ToString();

			// Captured before the await and activated again around the permission checks below,
			// which run after the asynchronous call resumes.
			var session = Session.Current;
			// prepare access token
			if (!accessTokenStorage.TryGetToken(host, userInfo.Sid, out var bt))
			{
				// gets available microservice permissions
				var mps = await remoteMicroservice.GetAvailablePermissionsAsync(remoteUri, cancellationToken);

				using (session.Activate())
				{
					// Only the permission keys become claims. The query is lazy, so the permission
					// filter runs when ToArray materializes it inside the activated session.
					var rawClaims = mps.Select(x => x.Key);

					// For every Sid except this one fixed value, claims are narrowed to the
					// permissions the user holds. That Sid receives all advertised keys.
					if (userInfo.Sid != "BA79F2C8-B7A3-42BB-98FE-2D134888E5AF")
						rawClaims = rawClaims.Where(x => securityPermissionService.IsSubjectHasPermission(userInfo.Sid, x));

					// creates Jwt token
					var jwt = jwtTokenFactory.Build(rawClaims.ToArray());

					// writes jwt token to cache
					bt = accessTokenStorage.GetOrAddToken(host, userInfo.Sid, jwt);
				}
			}

			// applies token to request
			bt.AddToRequest(originalRequest);

			originalRequest.Headers.Add("UserId", userInfo.Id.ToString());

			// Clearing first replaces any languages the caller sent with just the two-letter code
			// of the current culture, for example "de" for German.
			originalRequest.Headers.AcceptLanguage.Clear();
			originalRequest.Headers.AcceptLanguage.Add(
				new StringWithQualityHeaderValue(global::DORSANEX.Core.Localization.LocalizationManager.CurrentCulture.TwoLetterISOLanguageName));

			// performs request and then validate microservice version
			var responseMessage = await microserviceMessageHandler(originalRequest);

			// The version check runs after the reply arrives and never alters the response. The
			// status code is not inspected.
			ValidateMicroserviceVersion(remoteUri, responseMessage.Headers);

			return responseMessage;
		}

		public HttpClient CreateDefaultHttpClient()
		{
			// Returns a fresh client from the factory, with no token or headers applied.
			return this.httpClientFactory.CreateClient();
		}

		private void ValidateMicroserviceVersion(Uri remoteUri, HttpResponseHeaders headers)
		{
			// A missing header, or a first value that is not a parseable version such as
			// "1.2-beta", is ignored without error. Only the first value is considered.
			if (!headers.TryGetValues("Microservice-version", out var microserviceVersionHeaderValues))
				return;
			var microserviceHeaderValue = microserviceVersionHeaderValues.FirstOrDefault();
			if (!System.Version.TryParse(microserviceHeaderValue, out var newVersion))
				return;

			// Goes through the in-scope executor instead of a service instance held by the client.
			microserviceExecutor.Execute(srv => srv.RefreshVersionIfRequired(remoteUri, newVersion));
		}

		public MicroserviceClient(IJwtTokenFactory jwtTokenFactory,
			Lanlafen.Aldelin.Host.Base.IMicroserviceAdapter remoteMicroservice,
			IMicroserviceAccessTokenStorage accessTokenStorage,
			IInScopeExecutor<IMicroserviceSettingsService> microserviceExecutor,
			IHttpClientFactory httpClientFactory,
			ISecurityPermissionService securityPermissionService)
		{
			this.jwtTokenFactory = jwtTokenFactory;
			this.remoteMicroservice = remoteMicroservice;
			this.accessTokenStorage = accessTokenStorage;
			this.microserviceExecutor = microserviceExecutor;
			this.httpClientFactory = httpClientFactory;
			this.securityPermissionService = securityPermissionService;
		}
	}
}
