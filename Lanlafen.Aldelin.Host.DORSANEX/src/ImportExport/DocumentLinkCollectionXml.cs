/*
 * Serializable list of document links with an update method that defaults to Put. The exposed
 * array is never null, because a null value is replaced by an empty array when it is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX.ImportExport
{
    [XmlType("documentLinkCollection", Namespace = "http://x-tensive.com/dorsanex/common")]
    public class DocumentLinkCollectionXml
    {
        private DocumentLinkXml[] innerList;

        [XmlElement("document", typeof(DocumentLinkXml))]
        public DocumentLinkXml[] InnerList
        {
            // A null array, for instance one assigned through the setter, is swapped for an empty
            // array on first read.
            get => innerList ?? (innerList = Array.Empty<DocumentLinkXml>());
            set => innerList = value;
        }

        [XmlAttribute("updateMethod")]
        public ObjectUpdateMethod UpdateMethod { get; set; } = ObjectUpdateMethod.Put;

        public DocumentLinkCollectionXml(IEnumerable<DocumentLinkXml> documents)
        {
            // ToArray copies the sequence, so later changes to it do not reach this list. A null
            // sequence throws ArgumentNullException.
            innerList = documents.ToArray();
        }

        /// <summary>
        /// XmlSerializer needs this parameterless constructor, which starts the list empty.
        /// </summary>
        public DocumentLinkCollectionXml() : this(Array.Empty<DocumentLinkXml>())
        {
        }
    }
}
