/*
 * Registers the host with a DORSANEX Server by posting the host's public signing key to the
 * server's hostEnrollment endpoint. The server can then verify tokens signed with the matching
 * private key. The signing-key store must already be initialized, or reading Key throws. Any
 * failed response becomes a ServiceResponseException.
 */
using System.Net.Http.Headers;
using System.Text;
using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX;

using global::DORSANEX.Core.Microservice;
using Newtonsoft.Json;
using Lanlafen.DORSANEX.Contracts.Security;
using Lanlafen.Aldelin.Host.Base;

public sealed class DorsanexServerEnrollmentClient : IDorsanexServerEnrollmentClient
{
	public async Task EnrollAsync(DorsanexServerEndpoint endpoint, CancellationToken cancellationToken = default)
	{
		ArgumentNullException.ThrowIfNull(endpoint);
		// A host name and a port are both needed to build the URI, so a missing one is reported as
		// a business error before any network call.
		if (string.IsNullOrWhiteSpace(endpoint.HostName) || endpoint.Port is null)
			throw new InvalidOperationBusinessException($"DORSANEX Server '{endpoint.Name}' has an incomplete endpoint.");

		var signingKey = signingKeyStore.Key;
		var request = new DorsanexServerHostEnrollmentRequest { PublicKey = signingKey.PublicKey };
		var enrollmentUri = new UriBuilder(Uri.UriSchemeHttp, endpoint.HostName, (int)endpoint.Port.Value, "api/auth/hostEnrollment").Uri;
		using var httpRequest = new HttpRequestMessage(HttpMethod.Post, enrollmentUri) {
			Content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json")
		};
		using var client = httpClientFactory.CreateClient();
		client.DefaultRequestHeaders.SetLocalizationHeader();
		using var response = await client.SendAsync(httpRequest, cancellationToken);
		// Any non-success status, such as 400 or 500, becomes an exception built from the
		// response.
		if (!response.IsSuccessStatusCode)
			throw await ServiceResponseException.CreateAsync(response);
	}

	public DorsanexServerEnrollmentClient(IHttpClientFactory httpClientFactory, IDorsanexHostSigningKeyStore signingKeyStore)
	{
		this.httpClientFactory = httpClientFactory;
		this.signingKeyStore = signingKeyStore;
	}

	private readonly IHttpClientFactory httpClientFactory;
	private readonly IDorsanexHostSigningKeyStore signingKeyStore;
}
