using Microsoft.SCIM;

namespace Lanlafen.Aldelin.Host.DORSANEX.Services.SCIM.Resources
{
    /// <summary>
    /// The attributes of the SCIM core User schema (RFC 7643, section 4.1) that the host maps. Every getter returns a new instance, like TypeSchemes.
    /// </summary>
    public static class UserAttributes
    {
        public static AttributeScheme UserNameAttributeScheme
        {
            get
            {
                var scheme = new AttributeScheme("userName", AttributeDataType.String, false)
                {
                    Description = "Unique identifier for the user, used to sign in.",
                    Required = true,
                };
                return scheme;
            }
        }

        public static AttributeScheme NameAttributeScheme
        {
            get
            {
                var scheme = new AttributeScheme("name", AttributeDataType.Complex, false)
                {
                    Description = "The components of the user's name.",
                };
                scheme.AddSubAttribute(new AttributeScheme("givenName", AttributeDataType.String, false) { Description = "The given name of the user." });
                scheme.AddSubAttribute(new AttributeScheme("familyName", AttributeDataType.String, false) { Description = "The family name of the user." });
                scheme.AddSubAttribute(new AttributeScheme("formatted", AttributeDataType.String, false) { Description = "The full name of the user." });
                return scheme;
            }
        }

        public static AttributeScheme DisplayNameAttributeScheme
        {
            get
            {
                var scheme = new AttributeScheme("displayName", AttributeDataType.String, false)
                {
                    Description = "The name of the user, suitable for display.",
                };
                return scheme;
            }
        }

        public static AttributeScheme PreferredLanguageAttrbiuteScheme
        {
            get
            {
                var scheme = new AttributeScheme("preferredLanguage", AttributeDataType.String, false)
                {
                    Description = "The user's preferred language.",
                };
                return scheme;
            }
        }

        public static AttributeScheme ActiveAttributeScheme
        {
            get
            {
                var scheme = new AttributeScheme("active", AttributeDataType.Boolean, false)
                {
                    Description = "Whether the user may use the system.",
                };
                return scheme;
            }
        }

        public static AttributeScheme EmailsAttributeScheme
        {
            get
            {
                var scheme = new AttributeScheme("emails", AttributeDataType.Complex, true)
                {
                    Description = "Email addresses of the user.",
                };
                scheme.AddSubAttribute(new AttributeScheme("value", AttributeDataType.String, false) { Description = "The value of the item." });
                scheme.AddSubAttribute(new AttributeScheme("type", AttributeDataType.String, false) { Description = "The kind of the item, e.g. work or home." });
                return scheme;
            }
        }

        public static AttributeScheme PhoneNumbersAttributeScheme
        {
            get
            {
                var scheme = new AttributeScheme("phoneNumbers", AttributeDataType.Complex, true)
                {
                    Description = "Phone numbers of the user.",
                };
                scheme.AddSubAttribute(new AttributeScheme("value", AttributeDataType.String, false) { Description = "The value of the item." });
                scheme.AddSubAttribute(new AttributeScheme("type", AttributeDataType.String, false) { Description = "The kind of the item, e.g. work or home." });
                return scheme;
            }
        }
    }
}
