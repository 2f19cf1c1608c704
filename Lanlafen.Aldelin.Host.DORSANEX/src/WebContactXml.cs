/*
 * Binds the XML element named web, in the security namespace, to a contact typed as a website.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
using Lanlafen.Aldelin.Host.Security;
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [XmlType("web", Namespace = XmlNamespaces.Security)]
    public class WebContactXml : ContactBaseXml
    {
        /// <summary>
        /// The type comes from the class itself, so XML serialization skips it.
        /// </summary>
        [XmlIgnore]
        public override ContactType Type => ContactType.WebSite;
    }
}
