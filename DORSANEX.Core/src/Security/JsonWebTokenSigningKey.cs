/*
 * Exposes one shared symmetric key, built from a fixed UTF-8 string, for JSON web token handling
 * that needs a signing key.
 */
using System.Text;
using Microsoft.IdentityModel.Tokens;

namespace DORSANEX.Core.Security;

public static class JsonWebTokenSigningKey
{
    // From Microsoft.IdentityModel.JsonWebTokens:
    // "One of the following properties must be set: SigningKey, SigningKeyResolver, SigningCredentials".
    public static readonly SecurityKey Key = new SymmetricSecurityKey(Encoding.UTF8.GetBytes("This is just dummy key, because Microsoft.IdentityModel.JsonWebTokens doesn't work with tokens that don't have signature."));
}
