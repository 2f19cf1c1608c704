/*
 * Phone contact in user data XML: a phone element is read into this type, which reports
 * ContactType.Phone.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
using Lanlafen.Aldelin.Host.Security;
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [XmlType("phone", Namespace = XmlNamespaces.Security)]
    public class PhoneContactXml : ContactBaseXml
    {
        [XmlIgnore]
        public override ContactType Type => ContactType.Phone;
    }
}
