/*
 * Describes a subprogram version for XML task results. It has the same elements as the control
 * program version except the product count.
 */
using System;
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
namespace Lanlafen.Aldelin.Host.DORSANEX {
	[XmlType("taskResultSubprogramVersion")]
	public class XmlTaskResultSubprogramVersion : XmlTaskResultBase {
		
		[XmlElement("id")]
		public Int64 Id { get; set; }
		
		[XmlElement("status")]
		public Status Status { get; set; }
		
		[XmlElement("number")]
		public Int32 Number { get; set; }
		
		[XmlElement("description")]
		public String Description { get; set; }
		
		[XmlElement("fileName")]
		public String FileName { get; set; }
	}
}
