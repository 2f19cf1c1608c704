// Stand-in for Microsoft.SCIM's PhoneNumber: one item of a SCIM user's "phoneNumbers".
namespace Microsoft.SCIM;

public class PhoneNumber : TypedValue
{
}
