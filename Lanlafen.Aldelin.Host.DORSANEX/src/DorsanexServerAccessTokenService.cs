/*
 * Issues RS256-signed JWTs that let a user act on a DORSANEX Server, signed with the host's
 * private key from the signing-key store. The enrollment client sends the matching public key to
 * the server. The caller's manage permission is checked before any key material is touched, and
 * each token names the user as subject and carries that permission as a claim.
 */
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Security.Cryptography;
using Microsoft.IdentityModel.Tokens;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

using global::DORSANEX.Core.Security;

public sealed class DorsanexServerAccessTokenService : IDorsanexServerAccessTokenService
{
	/// <summary>
	/// Tokens are valid for one minute from issue; the request handler mints a new one for every
	/// outgoing request.
	/// </summary>
	public static readonly TimeSpan TokenLifetime = TimeSpan.FromMinutes(1);

	public string CreateToken(string userSid, string? userName = null)
	{
		if (string.IsNullOrWhiteSpace(userSid))
			throw new ArgumentException("A user SID is required.", nameof(userSid));
		// A token is never issued to a subject without the manage permission, so the claim added
		// below always follows a check that passed.
		if (!permissionService.IsSubjectHasPermission(userSid, DORSANEXPermission.DorsanexServerManage))
			throw new InsufficientPermissionsException(DORSANEXPermission.DorsanexServerManage);

		var signingKey = signingKeyStore.Key;
		using var rsa = RSA.Create();
		rsa.ImportFromPem(signingKey.PrivateKey);
		// Signature-provider caching is off because this RSA instance is disposed at the end of
		// the call, and a cached provider would still refer to it.
		var securityKey = new RsaSecurityKey(rsa) {
			CryptoProviderFactory = new CryptoProviderFactory {
				CacheSignatureProviders = false
			}
		};
		var now = DateTime.UtcNow;
		var token = new JwtSecurityToken(
			issuer: "DORSANEX Host",
			audience: "DORSANEX Server",
			claims: [
				new Claim(JwtRegisteredClaimNames.Sub, userSid),
				new Claim(JwtRegisteredClaimNames.Name, string.IsNullOrWhiteSpace(userName) ? userSid : userName),
				new Claim(DORSANEXPermission.DorsanexServerManage, bool.TrueString)
			],
			notBefore: now,
			expires: now.Add(TokenLifetime),
			signingCredentials: new SigningCredentials(securityKey, SecurityAlgorithms.RsaSha256));
		return new JwtSecurityTokenHandler().WriteToken(token);
	}

	public DorsanexServerAccessTokenService(
		IDorsanexHostSigningKeyStore signingKeyStore,
		ISecurityPermissionService permissionService)
	{
		this.signingKeyStore = signingKeyStore;
		this.permissionService = permissionService;
	}

	private readonly IDorsanexHostSigningKeyStore signingKeyStore;
	private readonly ISecurityPermissionService permissionService;
}
