using Microsoft.SCIM;

namespace Lanlafen.Aldelin.Host.DORSANEX.Services.SCIM.Resources
{
    /// <summary>
    /// The attributes of the SCIM core Group schema (RFC 7643, section 4.2) that the host maps. Every getter returns a new instance, like TypeSchemes.
    /// </summary>
    public static class GroupAttributes
    {
        public static AttributeScheme GroupDisplayNameAttributeScheme
        {
            get
            {
                var scheme = new AttributeScheme("displayName", AttributeDataType.String, false)
                {
                    Description = "The name of the group, suitable for display.",
                    Required = true,
                };
                return scheme;
            }
        }

        public static AttributeScheme MembersAttributeScheme
        {
            get
            {
                var scheme = new AttributeScheme("members", AttributeDataType.Complex, true)
                {
                    Description = "The members of the group.",
                };
                scheme.AddSubAttribute(new AttributeScheme("value", AttributeDataType.String, false) { Description = "The identifier of the member." });
                return scheme;
            }
        }
    }
}
