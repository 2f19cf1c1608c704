using System;
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX {
	/// <summary>
	/// Result of a subprogram task: the stored subprogram with the names of its program type,
	/// processing type and category.
	/// </summary>
	[XmlType("taskResultSubprogram")]
	public class XmlTaskResultSubprogram : XmlTaskResultBase {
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

		[XmlElement("comment")]
		public String Comment { get; set; }
	}
}
