/*
 * Task naming one subprogram version by name and number. Unlike the create tasks, it has no
 * version element and so runs no file initialization.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [XmlRoot("removeSubprogramVersion", Namespace = XmlNamespaces.Task)]
    public class RemoveSubprogramVersionTaskXml : XmlTaskBase
    {
        // Название объекта управления
        [XmlAttribute("subprogramName")]
        public string SubprogramName { get; set; }

        // Версия объекта управления
        [XmlAttribute("versionNumber")]
        public int VersionNumber { get; set; }
    }
}
