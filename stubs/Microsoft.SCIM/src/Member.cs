// Stand-in for Microsoft.SCIM's Member: one member reference of a SCIM group.
namespace Microsoft.SCIM;

public class Member
{
  /// <summary>The SCIM id of the member.</summary>
  public string Value { get; set; }
}
