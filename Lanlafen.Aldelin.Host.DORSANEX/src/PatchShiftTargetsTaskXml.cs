/*
 * Batches shift target changes under one patches wrapper element. Each child's name
 * (createShiftTarget, createOrUpdateShiftTarget, updateShiftTarget or removeShiftTarget) picks the
 * task type, and document order is kept in the array.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [XmlRoot("patchShiftTargets", Namespace = XmlNamespaces.Task)]
    public class PatchShiftTargetsTaskXml : XmlTaskBase
    {
        /// <summary>
        /// No default is given, so Patches stays null unless it is set.
        /// </summary>
        [XmlArray("patches")]
        [XmlArrayItem(ElementName = "createShiftTarget", Type = typeof(CreateShiftTargetTaskXml))]
        [XmlArrayItem(ElementName = "createOrUpdateShiftTarget", Type = typeof(CreateOrUpdateShiftTargetTaskXml))]
        [XmlArrayItem(ElementName = "updateShiftTarget", Type = typeof(UpdateShiftTargetTaskXml))]
        [XmlArrayItem(ElementName = "removeShiftTarget", Type = typeof(RemoveShiftTargetTaskXml))]
        public XmlTaskBase[] Patches { get; set; }
    }
}
