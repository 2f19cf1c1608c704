using System;
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX {
	/// <summary>
	/// Result of a technology task without its version: the stored technology and the product version it makes.
	/// </summary>
	[XmlType("taskResultTechnologyInfo")]
	public class XmlTaskResultTechnologyInfo : XmlTaskResultBase {
		[XmlElement("id")]
		public Int64 Id { get; set; }

		[XmlAttribute("identifier")]
		public String ExternalIdentifier { get; set; }

		[XmlElement("name")]
		public String Name { get; set; }

		[XmlElement("description")]
		public String Description { get; set; }

		[XmlElement("producibleItem")]
		public XmlTaskResultTechnologyProducibleItem ProducibleItem { get; set; }
	}

	/// <summary>
	/// Result of a technology task with its version: the info plus the version's period, state and stages.
	/// </summary>
	[XmlType("taskResultTechnology")]
	public class XmlTaskResultTechnology : XmlTaskResultTechnologyInfo {
		[XmlElement("activeFrom")]
		public String ActiveFromString { get; set; }

		[XmlElement("activeTo")]
		public String ActiveToString { get; set; }

		[XmlElement("state")]
		public String State { get; set; }

		[XmlArray("stages")]
		[XmlArrayItem("stage")]
		public XmlTaskResultTechnologyStage[] Stages { get; set; }
	}
}
