using System;
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX {
	/// <summary>
	/// Result of a control program task: the subprogram's members plus the name of its department.
	/// </summary>
	[XmlType("taskResultControlProgram")]
	public class XmlTaskResultControlProgram : XmlTaskResultBase {
		[XmlElement("id")]
		public Int64 Id { get; set; }

		[XmlElement("name")]
		public String Name { get; set; }

		[XmlElement("programType")]
		public String ProgramType { get; set; }

		[XmlElement("processingType")]
		public String ProcessingType { get; set; }

		[XmlElement("category")]
		public String Category { get; set; }

		[XmlElement("department")]
		public String Department { get; set; }

		[XmlElement("comment")]
		public String Comment { get; set; }
	}
}
