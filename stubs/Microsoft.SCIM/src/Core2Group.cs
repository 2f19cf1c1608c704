// Stand-in for Microsoft.SCIM's Core2Group: a SCIM 2.0 group with its member references.
namespace Microsoft.SCIM;

public class Core2Group
{
  /// <summary>The SCIM id of the group (the host stores its SID here).</summary>
  public string Identifier { get; set; }

  /// <summary>The id the provisioning client keeps for the group.</summary>
  public string ExternalIdentifier { get; set; }

  public string DisplayName { get; set; }

  public Core2Metadata Metadata { get; set; }

  public IEnumerable<Member> Members { get; set; }
}
