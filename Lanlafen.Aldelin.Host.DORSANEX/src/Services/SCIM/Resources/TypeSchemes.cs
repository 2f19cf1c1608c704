/*
 * Builds the SCIM 2.0 type schemes the service describes: the core User, the enterprise User
 * extension and Group, plus the ResourceType, Schema and ServiceProviderConfig schemes. Each
 * static property creates a new TypeScheme on every read, sets its URN identifier and name, and
 * adds attribute schemes taken from the matching attribute classes. Nothing is cached, so changes
 * a caller makes to a returned scheme do not reach later reads.
 */
using Microsoft.SCIM;

namespace Lanlafen.Aldelin.Host.DORSANEX.Services.SCIM.Resources
{
    public static class TypeSchemes
    {
        /// <summary>
        /// Core User scheme with seven attribute schemes, added in the order listed: user name,
        /// name, display name, preferred language, active, emails and phone numbers.
        /// </summary>
        public static TypeScheme UserTypeScheme
        {
            get
            {
                var typeScheme = new TypeScheme
                {
                    Identifier = "urn:ietf:params:scim:schemas:core:2.0:User",
                    Name = "User",
                    Description = "User Account"
                };
                typeScheme.AddAttribute(UserAttributes.UserNameAttributeScheme);
                typeScheme.AddAttribute(UserAttributes.NameAttributeScheme);
                typeScheme.AddAttribute(UserAttributes.DisplayNameAttributeScheme);
                typeScheme.AddAttribute(UserAttributes.PreferredLanguageAttrbiuteScheme);
                typeScheme.AddAttribute(UserAttributes.ActiveAttributeScheme);
                typeScheme.AddAttribute(UserAttributes.EmailsAttributeScheme);
                typeScheme.AddAttribute(UserAttributes.PhoneNumbersAttributeScheme);
                return typeScheme;
            }
        }

        /// <summary>
        /// Extension scheme that adds only the employee number attribute scheme; the core User
        /// attributes are not repeated here, so the two schemes stay separate.
        /// </summary>
        public static TypeScheme EnterpriseUserTypeScheme
        {
            get
            {
                var typeScheme = new TypeScheme
                {
                    Identifier = "urn:ietf:params:scim:schemas:extension:enterprise:2.0:User",
                    Name = "EnterpriseUser",
                    Description = "Enterprise User"
                };
                typeScheme.AddAttribute(EnterpriseUserAttributes.EmployeeNumberAttributeScheme);
                return typeScheme;
            }
        }

        /// <summary>
        /// Group scheme with display name and members attribute schemes.
        /// </summary>
        public static TypeScheme GroupTypeScheme
        {
            get
            {
                var typeScheme = new TypeScheme
                {
                    Identifier = "urn:ietf:params:scim:schemas:core:2.0:Group",
                    Name = "Group",
                    Description = "Group"
                };
                typeScheme.AddAttribute(GroupAttributes.GroupDisplayNameAttributeScheme);
                typeScheme.AddAttribute(GroupAttributes.MembersAttributeScheme);
                return typeScheme;
            }
        }

        /// <summary>
        /// No Description is set here, unlike User and Group; the identifier attribute scheme from
        /// CommonAttributes is shared with SchemaTypeScheme.
        /// </summary>
        public static TypeScheme ResourceTypesTypeScheme
        {
            get
            {
                var typeScheme = new TypeScheme
                {
                    Identifier = "urn:ietf:params:scim:schemas:core:2.0:ResourceType",
                    Name = "ResourceType",
                };
                typeScheme.AddAttribute(CommonAttributes.IdentiFierAttributeScheme);
                typeScheme.AddAttribute(ResourceTypeAttributes.NameAttributeScheme);
                typeScheme.AddAttribute(ResourceTypeAttributes.EndpointAttributeScheme);
                typeScheme.AddAttribute(ResourceTypeAttributes.SchemaAttributeScheme);
                return typeScheme;
            }
        }

        /// <summary>
        /// Schema scheme with the shared identifier, name, description and attributes-list
        /// attribute schemes, and no Description of its own.
        /// </summary>
        public static TypeScheme SchemaTypeScheme
        {
            get
            {
                var typeScheme = new TypeScheme
                {
                    Identifier = "urn:ietf:params:scim:schemas:core:2.0:Schema",
                    Name = "Schema",
                };
                typeScheme.AddAttribute(CommonAttributes.IdentiFierAttributeScheme);
                typeScheme.AddAttribute(SchemaAttributes.NameAttributeScheme);
                typeScheme.AddAttribute(SchemaAttributes.DescriptionAttributeScheme);
                typeScheme.AddAttribute(SchemaAttributes.AttributesAttributeScheme);
                return typeScheme;
            }
        }

        /// <summary>
        /// Eight attribute schemes: documentation URI, patch, bulk, filter, change password, sort,
        /// ETag and authentication schemes; its Name is the only one that contains spaces.
        /// </summary>
        public static TypeScheme ServiceProviderConfigTypeScheme
        {
            get
            {
                var typeScheme = new TypeScheme
                {
                    Identifier = "urn:ietf:params:scim:schemas:core:2.0:ServiceProviderConfig",
                    Name = "Service Provider Configuration",
                };
                typeScheme.AddAttribute(ServiceProviderConfigAttributes.DocumentationUriAttributeScheme);
                typeScheme.AddAttribute(ServiceProviderConfigAttributes.PatchAttributeScheme);
                typeScheme.AddAttribute(ServiceProviderConfigAttributes.BulkAttributeScheme);
                typeScheme.AddAttribute(ServiceProviderConfigAttributes.FilterAttributeScheme);
                typeScheme.AddAttribute(ServiceProviderConfigAttributes.ChangePasswordAttributeScheme);
                typeScheme.AddAttribute(ServiceProviderConfigAttributes.SortAttributeScheme);
                typeScheme.AddAttribute(ServiceProviderConfigAttributes.EtagAttributeScheme);
                typeScheme.AddAttribute(ServiceProviderConfigAttributes.AuthenticationSchemesAttributeScheme);
                return typeScheme;
            }
        }
    }
}
