/*
 * Email contact in user data XML: an email element is read into this type, which reports
 * ContactType.Email.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
using Lanlafen.Aldelin.Host.Security;
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [XmlType("email", Namespace = XmlNamespaces.Security)]
    public class EmailContactXml : ContactBaseXml
    {
        [XmlIgnore]
        public override ContactType Type => ContactType.Email;
    }
}
