/*
 * Task adding one login to the user named by the personnelNumber attribute.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [XmlRoot("createUserLogin", Namespace = XmlNamespaces.Task)]
    public class CreateUserLoginTaskXml : XmlTaskBase
    {
        [XmlAttribute("personnelNumber")]
        public string PersonnelNumber { get; set; }

        /// <summary>
        /// The element name picks the login subclass. A plain login element maps to the abstract
        /// base, so it needs an xsi:type naming a concrete subclass.
        /// </summary>
        [XmlElement("login")]
        [XmlElement("rfidLogin", typeof(RFIDLoginXml))]
        [XmlElement("adLogin", typeof(ADLoginXml))]
        [XmlElement("formLogin", typeof(FormLoginXml))]
        public LoginBaseXml Login { get; set; }
    }
}
