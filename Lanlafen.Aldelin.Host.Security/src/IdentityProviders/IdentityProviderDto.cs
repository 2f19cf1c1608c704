/*
 * An identity provider's id and name, both required in the object initializer.
 */
#nullable disable
namespace Lanlafen.Aldelin.Host.Security.IdentityProviders;

public class IdentityProviderDto
{
    public required long Id { get; init; }

    public required string Name { get; init; }
}
