/*
 * Holds only a product code as a child element.
 */
using System;
using System.Xml.Serialization;
namespace Lanlafen.Aldelin.Host.DORSANEX {
	[XmlType("taskResultIdentProduct")]
	public class XmlTaskResultIdentProduct {
		[XmlElement("productCode")]
		public String ProductCode { get; set; }
	}
}
