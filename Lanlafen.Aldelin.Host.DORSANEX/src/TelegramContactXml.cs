/*
 * Telegram contact in user data XML: a telegram element is read into this type, which reports
 * ContactType.Telegram.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
using Lanlafen.Aldelin.Host.Security;
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [XmlType("telegram", Namespace = XmlNamespaces.Security)]
    public class TelegramContactXml : ContactBaseXml
    {
        [XmlIgnore]
        public override ContactType Type => ContactType.Telegram;
    }
}
