/*
 * Every user contact in security XML shares this shape: a name and a value attribute, with the
 * concrete subclass fixing the contact kind.
 */
using System;
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
using Lanlafen.Aldelin.Host.Security;
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// A new contact kind must be listed here and also among the element names in
    /// ContactXmlCollection before it can be read.
    /// </summary>
    [XmlType("contact", Namespace = XmlNamespaces.Security)]
    [XmlInclude(typeof(EmailContactXml))]
    [XmlInclude(typeof(PhoneContactXml))]
    [XmlInclude(typeof(TelegramContactXml))]
    [XmlInclude(typeof(YandexContactXml))]
    [XmlInclude(typeof(ChatContactXml))]
    [XmlInclude(typeof(WebContactXml))]
    [XmlInclude(typeof(SocialNetworkContactXml))]
    public abstract class ContactBaseXml
    {
        [XmlIgnore]
        public abstract ContactType Type { get; }
        
        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlAttribute("value")]
        public string Value { get; set; }
    }
}
