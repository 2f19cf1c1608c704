/*
 * Models user logins in security XML. An abstract base holds the login attribute, and three
 * concrete kinds are told apart by element name; only formLogin adds a password. A collection
 * wraps the logins with an updateMethod attribute that defaults to Put.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Because this class is abstract, the serializer can only build one of the subclasses listed
    /// in XmlInclude.
    /// </summary>
    [XmlType("login", Namespace = XmlNamespaces.Security)]
    [XmlInclude(typeof(RFIDLoginXml))]
    [XmlInclude(typeof(ADLoginXml))]
    [XmlInclude(typeof(FormLoginXml))]
    public abstract class LoginBaseXml
    {
        [XmlAttribute("login")]
        public string Login { get; set; }
    }

    [XmlType("rfidLogin", Namespace = XmlNamespaces.Security)]
    public class RFIDLoginXml : LoginBaseXml
    {
    }

    [XmlType("adLogin", Namespace = XmlNamespaces.Security)]
    public class ADLoginXml : LoginBaseXml
    {
    }

    [XmlType("formLogin", Namespace = XmlNamespaces.Security)]
    public class FormLoginXml : LoginBaseXml
    {
        [XmlAttribute("password")]
        public string Password { get; set; }
    }

    [Serializable]
    public class LoginXmlCollection
    {
        private LoginBaseXml[] innerList;
        /// <summary>
        /// Each element name binds to one subclass. Children sit directly under the collection
        /// element, and their order is kept in the array.
        /// </summary>
        [XmlElement("adLogin", typeof(ADLoginXml), Namespace = XmlNamespaces.Security,
            IsNullable = false)]
        [XmlElement("rfidLogin", typeof(RFIDLoginXml), Namespace = XmlNamespaces.Security,
            IsNullable = false)]
        [XmlElement("formLogin", typeof(FormLoginXml), Namespace = XmlNamespaces.Security,
            IsNullable = false)]
        public LoginBaseXml[] InnerList {
            // Returns an empty array instead of null, even after null has been set.
            get => innerList ??= Array.Empty<LoginBaseXml>();
            set => innerList = value;
        }

        [XmlAttribute("updateMethod")]
        public ObjectUpdateMethod UpdateMethod { get; set; } = ObjectUpdateMethod.Put;

        public LoginXmlCollection(IEnumerable<LoginBaseXml> logins)
        {
            InnerList = logins.ToArray();
        }

        /// <summary>
        /// Chains to the sequence constructor with an empty array, so the field starts non-null
        /// instead of waiting for the lazy getter.
        /// </summary>
        public LoginXmlCollection() : this(Array.Empty<LoginBaseXml>())
        {
        }
    }
}
