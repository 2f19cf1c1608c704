/*
 * Yandex contact in user data XML: a yandex element is read into this type, which reports
 * ContactType.Yandex.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
using Lanlafen.Aldelin.Host.Security;
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [XmlType("yandex", Namespace = XmlNamespaces.Security)]
    public class YandexContactXml : ContactBaseXml
    {
        [XmlIgnore]
        public override ContactType Type => ContactType.Yandex;
    }
}
