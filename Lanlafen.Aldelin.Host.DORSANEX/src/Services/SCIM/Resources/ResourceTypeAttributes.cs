using Microsoft.SCIM;

namespace Lanlafen.Aldelin.Host.DORSANEX.Services.SCIM.Resources
{
    /// <summary>
    /// The attributes of the SCIM ResourceType schema (RFC 7643, section 6). Every getter returns a new instance, like TypeSchemes.
    /// </summary>
    public static class ResourceTypeAttributes
    {
        public static AttributeScheme NameAttributeScheme
        {
            get
            {
                var scheme = new AttributeScheme("name", AttributeDataType.String, false)
                {
                    Description = "The name of the resource type.",
                    Required = true,
                };
                return scheme;
            }
        }

        public static AttributeScheme EndpointAttributeScheme
        {
            get
            {
                var scheme = new AttributeScheme("endpoint", AttributeDataType.Reference, false)
                {
                    Description = "The endpoint of the resource type, relative to the base URI.",
                    Required = true,
                };
                return scheme;
            }
        }

        public static AttributeScheme SchemaAttributeScheme
        {
            get
            {
                var scheme = new AttributeScheme("schema", AttributeDataType.Reference, false)
                {
                    Description = "The URN of the primary schema of the resource type.",
                    Required = true,
                };
                return scheme;
            }
        }
    }
}
