/*
 * Social network contact in user data XML: a socialNetwork element is read into this type, which
 * reports ContactType.SocialNetwork.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
using Lanlafen.Aldelin.Host.Security;
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [XmlType("socialNetwork", Namespace = XmlNamespaces.Security)]
    public class SocialNetworkContactXml : ContactBaseXml
    {
        [XmlIgnore]
        public override ContactType Type => ContactType.SocialNetwork;
    }
}
