using System.Net.Http.Headers;
using System.Security.Claims;
using DORSANEX.Core.Security;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Issues the tokens the host, as the gateway, sends to the microservices: each permission is a
/// claim of its own, as the microservices' policies require.
/// </summary>
public class JwtTokenFactory : IJwtTokenFactory
{
    /// <summary>
    /// How long a token is valid after it was built.
    /// </summary>
    public static readonly TimeSpan TokenLifetime = TimeSpan.FromMinutes(30);

    public IToken Build(params string[] tokenPermissions)
    {
        var expires = DateTime.UtcNow.Add(TokenLifetime);
        var token = new JsonWebTokenHandler().CreateToken(new SecurityTokenDescriptor
        {
            Issuer = "DORSANEX gateway",
            Audience = "Any DORSANEX microservice",
            Subject = new ClaimsIdentity(tokenPermissions.Distinct().Select(x => new Claim(x, bool.TrueString))),
            Expires = expires,
            SigningCredentials = new SigningCredentials(JsonWebTokenSigningKey.Key, SecurityAlgorithms.HmacSha256)
        });
        return new JwtToken(token, expires);
    }

    private sealed class JwtToken : IToken
    {
        private readonly string token;
        private readonly DateTime expires;

        public JwtToken(string token, DateTime expires)
        {
            this.token = token;
            this.expires = expires;
        }

        public void AddToRequest(HttpRequestMessage message)
        {
            message.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
        }

        public bool IsActive(DateTime now) => now.ToUniversalTime() < expires;
    }
}
