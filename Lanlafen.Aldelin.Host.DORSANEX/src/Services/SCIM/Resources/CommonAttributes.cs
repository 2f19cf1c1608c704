using Microsoft.SCIM;

namespace Lanlafen.Aldelin.Host.DORSANEX.Services.SCIM.Resources
{
    /// <summary>
    /// The attributes every SCIM resource carries (RFC 7643, section 3.1). Every getter returns a new instance, like TypeSchemes.
    /// </summary>
    public static class CommonAttributes
    {
        public static AttributeScheme IdentiFierAttributeScheme
        {
            get
            {
                var scheme = new AttributeScheme("id", AttributeDataType.String, false)
                {
                    Description = "The identifier of the resource, given by the service provider.",
                    Required = true,
                };
                return scheme;
            }
        }
    }
}
