/*
 * One grid row for an identity provider: its id and name, plus whether SCIM and SSO are enabled.
 * All four are required.
 */
#nullable disable
namespace Lanlafen.Aldelin.Host.Security.IdentityProviders;

public class IdentityProviderGridDto
{
    public required long Id { get; init; }

    public required string Name { get; init; }
    
    public required bool ScimEnabled { get; init; }
    
    public required bool SsoEnabled { get; init; }
}
