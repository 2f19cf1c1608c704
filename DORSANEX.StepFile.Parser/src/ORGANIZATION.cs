/*
 * Holds an ORGANIZATION entity as six plain strings covering identity, name, type and three
 * address kinds. They are assigned one-to-one from the constructor arguments.
 */
namespace DORSANEX.StepFile.Parser
{
    [EntityInfo(Name = "ORGANIZATION")]
    public class ORGANIZATION : Entity
    {
        public string DeliveryAddress { get; protected set; }

        public string Identifier { get; protected set; }

        public string OrganizationName { get; protected set; }

        public string OrganizationType { get; protected set; }

        public string PostalAddress { get; protected set; }

        public string VisitorAddress { get; protected set; }

        /// <summary>
        /// The parameters follow alphabetical order (delivery, identifier, name, type, postal,
        /// visitor), so callers must pass them in that order.
        /// </summary>
        public ORGANIZATION(string deliveryAddress, string identifier, string organizationName, string organizationType, string postalAddress, string visitorAddress)
        {
            this.DeliveryAddress = deliveryAddress;
            this.Identifier = identifier;
            this.OrganizationName = organizationName;
            this.OrganizationType = organizationType;
            this.PostalAddress = postalAddress;
            this.VisitorAddress = visitorAddress;
        }
    }
}
