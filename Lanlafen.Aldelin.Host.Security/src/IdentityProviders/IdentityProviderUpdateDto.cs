/*
 * Update payload for an identity provider. Neither Id nor Name is required, so both may be null.
 */
#nullable disable
namespace Lanlafen.Aldelin.Host.Security.IdentityProviders;

public class IdentityProviderUpdateDto
{
    public long? Id { get; init; }
    
    public string Name { get; init; }
}
