/*
 * Task read from a removeUser root; it names the user only by the personnelNumber attribute.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [XmlRoot("removeUser", Namespace = XmlNamespaces.Task)]
    public class RemoveUserTaskXml : XmlTaskBase
    {
        /// <summary> Табельный номер сотрудника </summary>
        [XmlAttribute("personnelNumber")]
        public string PersonnelNumber { get; set; }
    }
}
