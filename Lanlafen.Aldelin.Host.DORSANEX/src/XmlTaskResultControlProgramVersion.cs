/*
 * Describes a control program version for XML task results: id, status, number, description,
 * product count and file name, each written as a child element.
 */
using System;
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX {
	[XmlType("taskResultControlProgramVersion")]
	public class XmlTaskResultControlProgramVersion : XmlTaskResultBase {

		[XmlElement("id")]
		public Int64 Id { get; set; }

		[XmlElement("status")]
		public Status Status { get; set; }

		[XmlElement("number")]
		public Int32 Number { get; set; }

		[XmlElement("description")]
		public String Description { get; set; }

		/// <summary>
		/// An Int32 element, so an empty or non-numeric value fails deserialization.
		/// </summary>
		[XmlElement("numberOfProducts")]
		public Int32 NumberOfProducts { get; set; }

		[XmlElement("fileName")]
		public String FileName { get; set; }
	}
}
