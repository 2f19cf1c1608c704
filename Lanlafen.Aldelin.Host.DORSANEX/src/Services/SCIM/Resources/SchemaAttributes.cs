using Microsoft.SCIM;

namespace Lanlafen.Aldelin.Host.DORSANEX.Services.SCIM.Resources
{
    /// <summary>
    /// The attributes of the SCIM Schema schema (RFC 7643, section 7). Every getter returns a new instance, like TypeSchemes.
    /// </summary>
    public static class SchemaAttributes
    {
        public static AttributeScheme NameAttributeScheme
        {
            get
            {
                var scheme = new AttributeScheme("name", AttributeDataType.String, false)
                {
                    Description = "The name of the schema.",
                };
                return scheme;
            }
        }

        public static AttributeScheme DescriptionAttributeScheme
        {
            get
            {
                var scheme = new AttributeScheme("description", AttributeDataType.String, false)
                {
                    Description = "The description of the schema.",
                };
                return scheme;
            }
        }

        public static AttributeScheme AttributesAttributeScheme
        {
            get
            {
                var scheme = new AttributeScheme("attributes", AttributeDataType.Complex, true)
                {
                    Description = "The attributes the schema defines.",
                    Required = true,
                };
                scheme.AddSubAttribute(new AttributeScheme("name", AttributeDataType.String, false) { Description = "The name of the attribute." });
                scheme.AddSubAttribute(new AttributeScheme("type", AttributeDataType.String, false) { Description = "The data type of the attribute." });
                scheme.AddSubAttribute(new AttributeScheme("multiValued", AttributeDataType.Boolean, false) { Description = "Whether the attribute holds several values." });
                scheme.AddSubAttribute(new AttributeScheme("description", AttributeDataType.String, false) { Description = "The description of the attribute." });
                scheme.AddSubAttribute(new AttributeScheme("required", AttributeDataType.Boolean, false) { Description = "Whether the attribute must be given." });
                return scheme;
            }
        }
    }
}
