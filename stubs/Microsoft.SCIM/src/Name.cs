// Stand-in for Microsoft.SCIM's Name: the "name" complex attribute of a SCIM user.
namespace Microsoft.SCIM;

public class Name
{
  public string GivenName { get; set; }

  public string FamilyName { get; set; }

  public string Formatted { get; set; }
}
