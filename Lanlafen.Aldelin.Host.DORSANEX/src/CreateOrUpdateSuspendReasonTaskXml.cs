/*
 * Defines the createOrUpdateSuspendReason task, which wraps one reason element using the
 * SuspendReasonXml shape.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
using Lanlafen.DORSANEX.Catalog;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [XmlRoot("createOrUpdateSuspendReason", Namespace = Namespaces.TASK)]
    public class CreateOrUpdateSuspendReasonTaskXml: XmlTaskBase
    {
        [XmlElement("reason")]
        public SuspendReasonXml Reason {get; set; }
    }
}
