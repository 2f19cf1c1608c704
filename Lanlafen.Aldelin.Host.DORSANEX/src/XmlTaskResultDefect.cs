/*
 * Describes one defect in an XML task result. Id, date and product are child elements, while
 * identifier, quantity and comment are attributes of the defect element itself.
 */
using System;
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
namespace Lanlafen.Aldelin.Host.DORSANEX {
	public class XmlTaskResultDefect : XmlTaskResultBase
	{
		[XmlElement("id")]
		public Int64 Id { get; set; }

		/// <summary>
		/// Nullable, so a defect can carry no date.
		/// </summary>
		[XmlElement("date")]
		public DateTimeOffset? TimeStamp { get; set; }

		[XmlElement("product")]
		public XmlTaskResultIdentProductVersion ProductVersion { get; set; }

		[XmlAttribute("identifier")]
		public String ExternalIdentifier { get; set; }

		[XmlAttribute("quantity")]
		public Decimal Quantity { get; set; }

		[XmlAttribute("comment")]
		public String Comment { get; set; }
	}
}
