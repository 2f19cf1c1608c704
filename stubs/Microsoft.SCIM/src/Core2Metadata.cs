// Stand-in for Microsoft.SCIM's Core2Metadata: the "meta" part of a SCIM resource.
namespace Microsoft.SCIM;

public class Core2Metadata
{
  public DateTime Created { get; set; }

  public DateTime LastModified { get; set; }
}
