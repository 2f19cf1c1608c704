using System.Net.Http.Headers;
using DORSANEX.Core.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public sealed class DorsanexServerRequestAuthorizationHandler : DelegatingHandler
{
	protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
	{
		var userSid = currentUserProvider.TryGetCurrentUserSid(out var currentUserSid)
			? currentUserSid
			: "BA79F2C8-B7A3-42BB-98FE-2D134888E5AF";
		request.Headers.Authorization = new AuthenticationHeaderValue(
			"Bearer",
			accessTokenService.CreateToken(userSid));
		return base.SendAsync(request, cancellationToken);
	}

	public DorsanexServerRequestAuthorizationHandler(
		ICurrentUserProvider currentUserProvider,
		IDorsanexServerAccessTokenService accessTokenService)
	{
		this.currentUserProvider = currentUserProvider;
		this.accessTokenService = accessTokenService;
	}

	private readonly ICurrentUserProvider currentUserProvider;
	private readonly IDorsanexServerAccessTokenService accessTokenService;
}
