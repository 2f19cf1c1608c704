/*
 * Lists work orders as repeated workOrder string elements, with an updateMethod attribute that
 * defaults to Put.
 */
using DORSANEX.Core.ImportExport;
using System;
using System.Xml.Serialization;
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [Serializable]
    public class WorkOrderCollectionXml
    {
        private string[] innerArray;

        [XmlElement("workOrder", Namespace = XmlNamespaces.Planning)]
        public string[] InnerArray {
            // Null becomes an empty array on first read, so the getter never returns null.
            get => innerArray ??= Array.Empty<string>();
            set => innerArray = value;
        }

        [XmlAttribute("updateMethod")]
        public ObjectUpdateMethod UpdateMethod { get; set; } = ObjectUpdateMethod.Put;
    }
}
