/*
 * Chat contact in user data XML: a chat element is read into this type, which reports
 * ContactType.Chat.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
using Lanlafen.Aldelin.Host.Security;
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [XmlType("chat", Namespace = XmlNamespaces.Security)]
    public class ChatContactXml : ContactBaseXml
    {
        [XmlIgnore]
        public override ContactType Type => ContactType.Chat;
    }
}
