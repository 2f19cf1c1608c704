// Stand-in for Microsoft.SCIM's AttributeDataType: the SCIM 2.0 data types of an attribute
// (RFC 7643, section 2.3) that the host's schema descriptions use.
namespace Microsoft.SCIM;

public enum AttributeDataType
{
  String,
  Boolean,
  DateTime,
  Integer,
  Complex,
  Reference
}
