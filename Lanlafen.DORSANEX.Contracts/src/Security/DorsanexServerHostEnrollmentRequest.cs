/*
 * Carries a public key string for host enrollment, initialised empty rather than null.
 */
namespace Lanlafen.DORSANEX.Contracts.Security;

public sealed class DorsanexServerHostEnrollmentRequest 
{
    public string PublicKey { get; set; } = string.Empty;
}
