// Stand-in for Microsoft.SCIM's Core2Group: a SCIM 2.0 group with its member references.
namespace Microsoft.SCIM;

public class Core2Group : Resource
{
  public string DisplayName { get; set; }

  public Core2Metadata Metadata { get; set; }

  public IEnumerable<Member> Members { get; set; }
}
