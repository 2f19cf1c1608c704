using Microsoft.SCIM;

namespace Lanlafen.Aldelin.Host.DORSANEX.Services.SCIM.Resources
{
    /// <summary>
    /// The attributes of the SCIM ServiceProviderConfig schema (RFC 7643, section 5). Every getter returns a new instance, like TypeSchemes.
    /// </summary>
    public static class ServiceProviderConfigAttributes
    {
        public static AttributeScheme DocumentationUriAttributeScheme
        {
            get
            {
                var scheme = new AttributeScheme("documentationUri", AttributeDataType.Reference, false)
                {
                    Description = "The URI of the service provider's documentation.",
                };
                return scheme;
            }
        }

        public static AttributeScheme PatchAttributeScheme
        {
            get
            {
                var scheme = new AttributeScheme("patch", AttributeDataType.Complex, false)
                {
                    Description = "Whether the PATCH operation is supported.",
                    Required = true,
                };
                scheme.AddSubAttribute(new AttributeScheme("supported", AttributeDataType.Boolean, false) { Description = "Whether the operation is supported." });
                return scheme;
            }
        }

        public static AttributeScheme BulkAttributeScheme
        {
            get
            {
                var scheme = new AttributeScheme("bulk", AttributeDataType.Complex, false)
                {
                    Description = "Whether bulk operations are supported, and their limits.",
                    Required = true,
                };
                scheme.AddSubAttribute(new AttributeScheme("supported", AttributeDataType.Boolean, false) { Description = "Whether the operation is supported." });
                scheme.AddSubAttribute(new AttributeScheme("maxOperations", AttributeDataType.Integer, false) { Description = "The most operations in one bulk request." });
                scheme.AddSubAttribute(new AttributeScheme("maxPayloadSize", AttributeDataType.Integer, false) { Description = "The largest bulk payload in bytes." });
                return scheme;
            }
        }

        public static AttributeScheme FilterAttributeScheme
        {
            get
            {
                var scheme = new AttributeScheme("filter", AttributeDataType.Complex, false)
                {
                    Description = "Whether filtering is supported, and its limit.",
                    Required = true,
                };
                scheme.AddSubAttribute(new AttributeScheme("supported", AttributeDataType.Boolean, false) { Description = "Whether the operation is supported." });
                scheme.AddSubAttribute(new AttributeScheme("maxResults", AttributeDataType.Integer, false) { Description = "The most resources one filtered query returns." });
                return scheme;
            }
        }

        public static AttributeScheme ChangePasswordAttributeScheme
        {
            get
            {
                var scheme = new AttributeScheme("changePassword", AttributeDataType.Complex, false)
                {
                    Description = "Whether changing a password is supported.",
                    Required = true,
                };
                scheme.AddSubAttribute(new AttributeScheme("supported", AttributeDataType.Boolean, false) { Description = "Whether the operation is supported." });
                return scheme;
            }
        }

        public static AttributeScheme SortAttributeScheme
        {
            get
            {
                var scheme = new AttributeScheme("sort", AttributeDataType.Complex, false)
                {
                    Description = "Whether sorting is supported.",
                    Required = true,
                };
                scheme.AddSubAttribute(new AttributeScheme("supported", AttributeDataType.Boolean, false) { Description = "Whether the operation is supported." });
                return scheme;
            }
        }

        public static AttributeScheme EtagAttributeScheme
        {
            get
            {
                var scheme = new AttributeScheme("etag", AttributeDataType.Complex, false)
                {
                    Description = "Whether entity tags are supported.",
                    Required = true,
                };
                scheme.AddSubAttribute(new AttributeScheme("supported", AttributeDataType.Boolean, false) { Description = "Whether the operation is supported." });
                return scheme;
            }
        }

        public static AttributeScheme AuthenticationSchemesAttributeScheme
        {
            get
            {
                var scheme = new AttributeScheme("authenticationSchemes", AttributeDataType.Complex, true)
                {
                    Description = "The authentication schemes the service provider supports.",
                    Required = true,
                };
                scheme.AddSubAttribute(new AttributeScheme("type", AttributeDataType.String, false) { Description = "The type of the authentication scheme." });
                scheme.AddSubAttribute(new AttributeScheme("name", AttributeDataType.String, false) { Description = "The name of the authentication scheme." });
                scheme.AddSubAttribute(new AttributeScheme("description", AttributeDataType.String, false) { Description = "The description of the authentication scheme." });
                return scheme;
            }
        }
    }
}
