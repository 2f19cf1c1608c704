/*
 * Holds two small XML shapes that do not derive from XmlTaskResultBase. One identifies a product
 * version by code and version number, and the other pairs equipment with a control program name.
 */
using System;
using System.Xml.Serialization;
namespace Lanlafen.Aldelin.Host.DORSANEX {
	public class XmlTaskResultIdentProductVersion {
		[XmlElement("productCode")]
		public String ProductCode { get; set; }

		[XmlElement("versionNumber")]
		public Int32 VersionNumber { get; set; }
	}

	[XmlType("workCenter")]
	public class XmlTaskResultWorkCenter {
		[XmlElement("equipmentName")]
		public String EquipmentName { get; set; }
		
		[XmlElement("controlProgramName")]
		public String ControlProgramName { get; set; }
	}
}
