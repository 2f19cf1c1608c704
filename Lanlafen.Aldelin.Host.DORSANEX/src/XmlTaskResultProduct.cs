using System;
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX {
	/// <summary>
	/// Result of a product task: the stored product, the names of its type and category, and its version.
	/// </summary>
	[XmlType("taskResultProduct")]
	public class XmlTaskResultProduct : XmlTaskResultBase {
		[XmlElement("id")]
		public Int64 Id { get; set; }

		[XmlElement("code")]
		public String Code { get; set; }

		[XmlElement("name")]
		public String Name { get; set; }

		[XmlElement("type")]
		public String Type { get; set; }

		[XmlElement("category")]
		public String Category { get; set; }

		[XmlElement("comment")]
		public String Comment { get; set; }

		[XmlElement("version")]
		public XmlTaskResultProductVersion Version { get; set; }
	}
}
