/*
 * Update task whose personnelNumber attribute is separate from the one inside the userData
 * element, so the two values can differ.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [XmlRoot("updateUser", Namespace = XmlNamespaces.Task)]
    public class UpdateUserTaskXml : XmlTaskBase
    {
        /// <summary> Табельный номер сотрудника </summary>
        [XmlAttribute("personnelNumber")]
        public string PersonnelNumber { get; set; }

        /// <summary> Данные сотрудника </summary>
        [XmlElement("userData")]
        public UserDataXml User { get; set; }
    }
}
