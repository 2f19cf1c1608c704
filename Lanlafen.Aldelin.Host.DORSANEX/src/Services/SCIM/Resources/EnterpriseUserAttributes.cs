using Microsoft.SCIM;

namespace Lanlafen.Aldelin.Host.DORSANEX.Services.SCIM.Resources
{
    /// <summary>
    /// The attributes of the SCIM enterprise User extension (RFC 7643, section 4.3) that the host maps. Every getter returns a new instance, like TypeSchemes.
    /// </summary>
    public static class EnterpriseUserAttributes
    {
        public static AttributeScheme EmployeeNumberAttributeScheme
        {
            get
            {
                var scheme = new AttributeScheme("employeeNumber", AttributeDataType.String, false)
                {
                    Description = "The personnel number of the user.",
                };
                return scheme;
            }
        }
    }
}
