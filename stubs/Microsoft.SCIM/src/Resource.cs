// Stand-in for Microsoft.SCIM's Resource: what every SCIM 2.0 resource (user, group) carries, its
// SCIM id and the id the provisioning client keeps for it; the providers take and give resources
// through this type.
namespace Microsoft.SCIM;

public abstract class Resource
{
  /// <summary>The SCIM id of the resource (the host stores its SID here).</summary>
  public string Identifier { get; set; }

  /// <summary>The id the provisioning client keeps for the resource.</summary>
  public string ExternalIdentifier { get; set; }
}
