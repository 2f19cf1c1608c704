/*
 * Carries the tenant and client ids that the options monitor reads from the settings cache.
 */
namespace Lanlafen.Aldelin.Host.Security.Authentication;

public class MicrosoftIdentitySettingsDto
{
    public required string TenantId { get; init; }

    public required string ClientId { get; init; }
}
