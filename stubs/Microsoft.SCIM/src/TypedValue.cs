// Stand-in for Microsoft.SCIM's TypedValue: a multi-valued SCIM attribute item, its value and its
// type ("work", "home", ...).
namespace Microsoft.SCIM;

public abstract class TypedValue
{
  public string ItemType { get; set; }

  public string Value { get; set; }
}
