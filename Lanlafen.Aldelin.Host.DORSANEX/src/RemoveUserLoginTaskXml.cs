/*
 * Task removing one login from a user. Both the personnel number and the login string are plain
 * attributes, without the login subtypes the create task uses.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [XmlRoot("removeUserLogin", Namespace = XmlNamespaces.Task)]
    public class RemoveUserLoginTaskXml : XmlTaskBase
    {
        /// <summary> Табельный номер сотрудника </summary>
        [XmlAttribute("personnelNumber")]
        public string PersonnelNumber { get; set; }

        /// <summary> Идентификатор входа </summary>
        [XmlAttribute("login")]
        public string Login { get; set; }
    }
}
