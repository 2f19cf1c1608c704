/*
 * Describes a product version for XML task results: id, status, number and description as child
 * elements.
 */
using System;
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
namespace Lanlafen.Aldelin.Host.DORSANEX {
	[XmlType("taskresultProductVersion")]
	public class XmlTaskResultProductVersion : XmlTaskResultBase {
		[XmlElement("id")]
		public Int64 Id { get; set; }

		[XmlElement("status")]
		public Status Status { get; set; }

		[XmlElement("number")]
		public Int32 Number { get; set; }

		[XmlElement("description")]
		public String Description { get; set; }
	}
}
