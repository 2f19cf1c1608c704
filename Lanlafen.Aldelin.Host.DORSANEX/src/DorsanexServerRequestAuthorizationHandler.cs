/*
 * Message handler that puts a freshly issued bearer token on each outgoing request, for the
 * current user or for the system user when there is none. Tokens live only one minute, so a new
 * one is created for every request instead of being cached.
 */
using System.Net.Http.Headers;
using DORSANEX.Core.Security;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public sealed class DorsanexServerRequestAuthorizationHandler : DelegatingHandler
{
	protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
	{
		var userSid = currentUserProvider.TryGetCurrentUserSid(out var currentUserSid)
			? currentUserSid
			: User.SystemUser;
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
