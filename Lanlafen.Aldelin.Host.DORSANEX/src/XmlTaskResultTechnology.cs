/*
 * Maps a technology version and its tree of parts to XML. A version holds stages, and each stage
 * holds operations and equipment names. Operations share one base class with four subtypes: text,
 * data input, quality control and NC program. Each operation can list consumed components, and NC
 * program operations also list control program-to-equipment pairs. Duration and the active-from
 * and active-to values are kept as plain strings, so any parsing happens outside these types.
 */
using System;
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX {
	/// <summary>
	/// Adds no members; it reuses the product code from XmlTaskResultIdentProduct under its own XML
	/// type name.
	/// </summary>
	[XmlType("taskResultComponentIdent")]
	public class XmlTaskResultComponentIdent : XmlTaskResultIdentProduct {
	}

	[XmlType("dataInput")]
	public class XmlTaskResultDataInputTechnologyOperation : XmlTaskResultTechnologyOperation {
		[XmlElement("inputFields")]
		public String InputFields { get; set; }
	}

	[XmlType("ncProgram")]
	public class XmlTaskResultNcProgramTechnologyOperation : XmlTaskResultTechnologyOperation {
		[XmlArray("controlPrograms")]
		[XmlArrayItem("controlProgram")]
		public XmlTaskResultTechnologyProgramAssociation[] ControlPrograms { get; set; }
	}

	[XmlType("qualityControl")]
	public class XmlTaskResultQualityControlTechnologyOperation : XmlTaskResultTechnologyOperation {
	}

	[XmlType("consumedComponent")]
	public class XmlTaskResultTechnologyComponent {
		[XmlElement("component")]
		public XmlTaskResultComponentIdent Component { get; set; }

		[XmlAttribute("quantity")]
		public Decimal Quantity { get; set; }
	}

	/// <summary>
	/// The XmlInclude attributes let XmlSerializer recognise the four subtypes wherever the base
	/// type is declared; if a new subtype is added without one, serializing it fails.
	/// </summary>
	[XmlType("operation")]
	[XmlInclude(typeof (XmlTaskResultTextTechnologyOperation))]
	[XmlInclude(typeof (XmlTaskResultDataInputTechnologyOperation))]
	[XmlInclude(typeof (XmlTaskResultQualityControlTechnologyOperation))]
	[XmlInclude(typeof (XmlTaskResultNcProgramTechnologyOperation))]
	public class XmlTaskResultTechnologyOperation {

		[XmlElement("name")]
		public String Name { get; set; }

		[XmlElement("description")]
		public String Description { get; set; }

		/// <summary>
		/// Stored as text, so this type does not check its format.
		/// </summary>
		[XmlElement("duration")]
		public String DurationString { get; set; }
		
		[XmlElement("type")]
		public TechnologyOperationType Type { get; set; }

		[XmlArray("consumedComponents")]
		[XmlArrayItem("consumedComponent")]
		public XmlTaskResultTechnologyComponent[] Components { get; set; }
	}

	/// <summary>
	/// Adds no members; it reuses product code and version number from
	/// XmlTaskResultIdentProductVersion under its own XML type name.
	/// </summary>
	[XmlType("taskResultProducibleItem")]
	public class XmlTaskResultTechnologyProducibleItem : XmlTaskResultIdentProductVersion {
	}

	[XmlType("controlProgram")]
	public class XmlTaskResultTechnologyProgramAssociation {
		[XmlElement("controlProgramName")]
		public String ControlProgramName { get; set; }

		[XmlElement("equipment")]
		public String Equipment { get; set; }
	}

	[XmlType("taskResultStage")]
	public class XmlTaskResultTechnologyStage {
		[XmlElement("name")]
		public String Name { get; set; }

		[XmlElement("description")]
		public String Description { get; set; }
		
		/// <summary>
		/// Each subtype gets its own element name inside the operations element, so on reading, the
		/// element name decides which subtype is created.
		/// </summary>
		[XmlArray("operations")]
		[XmlArrayItem("text", Type = typeof (XmlTaskResultTextTechnologyOperation))]
		[XmlArrayItem("dataInput", Type = typeof (XmlTaskResultDataInputTechnologyOperation))]
		[XmlArrayItem("qualityControl", Type = typeof (XmlTaskResultQualityControlTechnologyOperation))]
		[XmlArrayItem("ncProgram", Type = typeof (XmlTaskResultNcProgramTechnologyOperation))]
		public XmlTaskResultTechnologyOperation[] Operations { get; set; }

		/// <summary>
		/// No XmlArrayItem is given, so each name is written under XmlSerializer's default element
		/// name for strings.
		/// </summary>
		[XmlArray("equipments")]
		public String[] Equipments { get; set; }
	}

	[XmlType("text")]
	public class XmlTaskResultTextTechnologyOperation : XmlTaskResultTechnologyOperation {
		[XmlElement("text")]
		public String Text { get; set; }
	}

	[XmlType("taskResultTechnologyVersion")]
	public class XmlTaskResultTechnologyVersion : XmlTaskResultBase {
		[XmlElement("id")]
		public Int64 Id { get; set; }

		[XmlAttribute("versionNumber")]
		public Int32 VersionNumber { get; set; }

		/// <summary>
		/// Activity bounds are kept as raw strings rather than dates.
		/// </summary>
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
