/*
 * Describes a user token policy offered by an endpoint: token type, policy id, security policy URI
 * and issuer details.
 */
namespace Lanlafen.DORSANEX.Contracts;

public class OpcUaUserTokenPolicy
{
  public string IssuedTokenType { get; set; }

  public string IssuerEndpointUrl { get; set; }

  public string SecurityPolicyUri { get; set; }

  public OpcUaUserTokenType TokenType { get; set; }

  public string PolicyId { get; set; }
}
