/*
 * Holds one technology version as bound by XmlSerializer: state, activity window, stages and media
 * file paths. The activity dates travel as strings, and the DateTimeOffset properties convert
 * through XmlDateTimeOffsetHelper on every get and set. The stage and media arrays start empty, so
 * an omitted element leaves an empty array rather than null.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	[XmlType(TypeName = "technologyVersion", Namespace = "http://x-tensive.com/dorsanex/technology")]
	public class TechnologyVersionXml : ExtraFieldContainerXml, IMediaFilesContainerXml
	{
		[XmlAttribute("state")]
		public LifeCycleState State { get; set; }

		[XmlAttribute("activeFrom")]
		public string ActiveFromString { get; set; }

		[XmlAttribute("activeTo")]
		public string ActiveToString { get; set; }

		/// <summary>
		/// Not serialized itself; reading parses ActiveFromString each time, and writing replaces
		/// that string.
		/// </summary>
		[XmlIgnore]
		public DateTimeOffset ActiveFrom
		{
			get { return XmlDateTimeOffsetHelper.Deserialize(ActiveFromString); }
			set { ActiveFromString = XmlDateTimeOffsetHelper.Serialize(value); }
		}

		[XmlIgnore]
		public DateTimeOffset ActiveTo
		{
			get { return XmlDateTimeOffsetHelper.Deserialize(ActiveToString); }
			set { ActiveToString = XmlDateTimeOffsetHelper.Serialize(value); }
		}

		[XmlArray("stages")]
		[XmlArrayItem("stage")]
		public XmlTechnologyStage[] Stages { get; set; } = Array.Empty<XmlTechnologyStage>();

		[XmlArray("mediaFiles")]
		[XmlArrayItem("filePath", Namespace = "http://x-tensive.com/dorsanex/common")]
		public string[] MediaFiles { get; set; } = Array.Empty<string>();

		/// <summary>
		/// File contents keyed by name are not serialized; Convert in XmlTechnologyHelper passes
		/// this dictionary along with the other fields.
		/// </summary>
		[XmlIgnore]
		public Dictionary<string, byte[]> MediaFilesBody { get; set; } = new Dictionary<string, byte[]>();
	}
}
