/*
 * The token issue date must be assigned in the initializer, but it may be null.
 */
namespace Lanlafen.Aldelin.Host.Security.IdentityProviders;

public class IdentityProviderTokenDto
{
    public required DateTimeOffset? TokenIssueDate { get; init; }
}
