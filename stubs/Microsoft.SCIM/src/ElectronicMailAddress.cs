// Stand-in for Microsoft.SCIM's ElectronicMailAddress: one item of a SCIM user's "emails".
namespace Microsoft.SCIM;

public class ElectronicMailAddress : TypedValue
{
}
