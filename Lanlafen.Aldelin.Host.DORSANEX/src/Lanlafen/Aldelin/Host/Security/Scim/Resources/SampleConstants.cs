/*
 * String constants for SCIM resources: schema URNs, display names and the endpoint path. Nothing
 * in the class has state or behavior.
 */
namespace Lanlafen.Aldelin.Host.Security.Scim.Resources
{
    /// <summary>
    /// Definition types.
    /// </summary>
    public class SampleConstants
    {
        /// <summary>
        /// Ends with a colon so that a resource name can be appended directly to form a full core
        /// 2.0 schema URN.
        /// </summary>
        public const string Core2SchemaPrefix = "urn:ietf:params:scim:schemas:core:2.0:";

        public const string UserAccount = "User Account";
        public const string ServiceProviderConfig = "Service Provider Configuration";
        public const string UserEnterprise = "Enterprise User";

        public const string UserEnterpriseName = "EnterpriseUser";
        /// <summary>
        /// Full URN of the SCIM 2.0 enterprise user extension schema, used as is.
        /// </summary>
        public const string UserEnterpriseSchema = "urn:ietf:params:scim:schemas:extension:enterprise:2.0:User";

        public const string SampleScimEndpoint = "/scim";
    }
}
