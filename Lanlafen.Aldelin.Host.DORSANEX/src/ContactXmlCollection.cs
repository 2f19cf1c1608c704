/*
 * Holds a user's contacts for XML. Each child element becomes one concrete contact subclass in
 * InnerList, chosen by the element's name. An updateMethod attribute travels with the list and
 * defaults to Put.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [Serializable]
    public class ContactXmlCollection
    {
        private ContactBaseXml[] innerList;
        /// <summary>
        /// There is no wrapper element: contacts sit directly under the collection element, and
        /// their order is kept in the array. An element name not listed here is not mapped into the
        /// list.
        /// </summary>
        [XmlElement("email", typeof(EmailContactXml), Namespace = XmlNamespaces.Security,
            IsNullable = false)]
        [XmlElement("phone", typeof(PhoneContactXml), Namespace = XmlNamespaces.Security,
            IsNullable = false)]
        [XmlElement("telegram", typeof(TelegramContactXml), Namespace = XmlNamespaces.Security,
            IsNullable = false)]
        [XmlElement("yandex", typeof(YandexContactXml), Namespace = XmlNamespaces.Security,
            IsNullable = false)]
        [XmlElement("chat", typeof(ChatContactXml), Namespace = XmlNamespaces.Security,
            IsNullable = false)]
        [XmlElement("web", typeof(WebContactXml), Namespace = XmlNamespaces.Security,
            IsNullable = false)]
        [XmlElement("socialNetwork", typeof(SocialNetworkContactXml), Namespace = XmlNamespaces.Security,
            IsNullable = false)]
        public ContactBaseXml[] InnerList {
            // On first read a null field is replaced with an empty array, so callers never get
            // null, even after setting null.
            get => innerList ??= Array.Empty<ContactBaseXml>();
            set => innerList = value;
        }
        [XmlAttribute("updateMethod")]
        public ObjectUpdateMethod UpdateMethod { get; set; } = ObjectUpdateMethod.Put;
        public ContactXmlCollection()
        {
        }

        /// <summary>
        /// Copies the sequence into a new array; a null argument makes ToArray throw
        /// ArgumentNullException.
        /// </summary>
        public ContactXmlCollection(IEnumerable<ContactBaseXml> contacts)
        {
            InnerList = contacts.ToArray();
        }
    }
}
