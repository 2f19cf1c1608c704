// Stand-in for Microsoft.SCIM's ExtensionAttributeEnterpriseUser2: the enterprise user extension
// (urn:ietf:params:scim:schemas:extension:enterprise:2.0:User) of a SCIM user.
namespace Microsoft.SCIM;

public class ExtensionAttributeEnterpriseUser2
{
  public string EmployeeNumber { get; set; }
}
