/*
 * Creates and validates HS256-signed JWTs that identify an identity provider by name, token GUID
 * and identifier. Issuer and audience are both "DORSANEX_" plus the application UID, and the
 * signing key comes from SecuritySigningKeyProvider. Tokens carry no expiry and lifetime is not
 * validated, so a token stays usable until IdentityProviderService replaces or revokes its GUID.
 */
using System.Security.Claims;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;

namespace Lanlafen.Aldelin.Host.Security.IdentityProviders;

public class IdentityProviderTokenHandler
{
    /// <summary>
    /// Standard claim type URIs are reused: the token GUID under Upn and the provider identifier
    /// under Uri.
    /// </summary>
    private const string TokenGuidClaimType = ClaimTypes.Upn;
    private const string ProviderGuidClaimType = ClaimTypes.Uri;
    private const string ProviderNameClaimType = ClaimTypes.Name;
    private readonly IApplicationUidProvider applicationUidProvider;
    private readonly SecuritySigningKeyProvider securitySigningKeyProvider;
    private readonly ILogger<IdentityProviderTokenHandler> logger;

    public string GenerateToken(string identityProviderIdentifier, string identityProviderName, string tokenGuid)
    {
        var handler = new JsonWebTokenHandler();
        // No default issued-at or expiry times are added; NotBefore is the only time claim.
        handler.SetDefaultTimesOnTokenCreation = false;
            
        var securityToken = handler.CreateToken(new SecurityTokenDescriptor()
        {
            Issuer = Issuer,
            Audience = Audience,
            Subject = new ClaimsIdentity(new Claim[]
            {
                new (ProviderNameClaimType, identityProviderName),
                new (TokenGuidClaimType, tokenGuid),
                new (ProviderGuidClaimType, identityProviderIdentifier),
            }),
            NotBefore = DateTime.Now,
            SigningCredentials = new SigningCredentials(securitySigningKeyProvider.GetSecurityKey(), SecurityAlgorithms.HmacSha256)
        });
        return securityToken;
    }

    /// <summary>
    /// Issuer and audience are identical and recomputed from the UID provider on every access.
    /// </summary>
    private string Issuer => $"DORSANEX_{applicationUidProvider.GetUid()}";
    private string Audience => $"DORSANEX_{applicationUidProvider.GetUid()}";

    public IdentityProviderTokenHandler(
        IApplicationUidProvider applicationUidProvider,
        SecuritySigningKeyProvider securitySigningKeyProvider,
        ILogger<IdentityProviderTokenHandler> logger)
    {
        this.applicationUidProvider = applicationUidProvider;
        this.securitySigningKeyProvider = securitySigningKeyProvider;
        this.logger = logger;
    }

    /// <summary>
    /// Any exception, such as a bad signature or an issuer mismatch that throws, is logged at debug
    /// level and yields null instead of a principal.
    /// </summary>
    public async Task<ClaimsPrincipal> ValidateTokenAsync(string token)
    {
        var validator = new JsonWebTokenHandler();
        try
        {
            var validationResult = await validator.ValidateTokenAsync(token, new TokenValidationParameters()
            {
                ValidateIssuer = true,
                ValidateAudience = true,
                ValidateLifetime = false,
                ValidateIssuerSigningKey = true,
                ValidIssuer = Issuer,
                ValidAudience = Audience,
                IssuerSigningKey = securitySigningKeyProvider.GetSecurityKey(),
            });
            return new ClaimsPrincipal(validationResult.ClaimsIdentity);
        }
        catch (Exception e)
        {
            logger.LogDebug(e, "Error validating token");
            return null;
        }
    }

    /// <summary>
    /// Either value is null when its claim is missing.
    /// </summary>
    public (string TokenGuid, string ProviderIdentifier) GetFromClaims(ClaimsPrincipal principal)
    {
        var tokenGuid = principal.FindFirstValue(TokenGuidClaimType);
        var providerGuid = principal.FindFirstValue(ProviderGuidClaimType);
        return (tokenGuid, providerGuid);
    }
}
