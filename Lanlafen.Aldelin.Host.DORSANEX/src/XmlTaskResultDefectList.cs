/*
 * Describes a named defect list with its own period and the defects it contains, for XML task
 * results.
 */
using System;
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
namespace Lanlafen.Aldelin.Host.DORSANEX {
	public class XmlTaskResultDefectList : XmlTaskResultBase {
		[XmlElement("id")]
		public Int64 Id { get; set; }

		[XmlAttribute("identifier")]
		public String ExternalIdentifier { get; set; }

		[XmlAttribute("name")]
		public String Name { get; set; }

		[XmlAttribute("comment")]
		public String Comment { get; set; }

		[XmlElement("startDate")]
		public DateTimeOffset StartDate { get; set; }

		[XmlElement("endDate")]
		public DateTimeOffset EndDate { get; set; }

		/// <summary>
		/// Items sit inside a wrapping defectList element, each as a defect element.
		/// </summary>
		[XmlArray("defectList")]
		[XmlArrayItem("defect", typeof (XmlTaskResultDefect))]
		public XmlTaskResultDefect[] DefectList { get; set; }
	}
}
