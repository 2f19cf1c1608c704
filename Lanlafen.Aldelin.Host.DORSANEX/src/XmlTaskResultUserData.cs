/*
 * Describes a user for XML task results. Every field is an attribute of one element, and IsBlocked
 * is written as true or false.
 */
using System;
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
namespace Lanlafen.Aldelin.Host.DORSANEX {
	[XmlType("taskResultUserData")]
	public class XmlTaskResultUserData : XmlTaskResultBase {
		
		[XmlAttribute("personnelNumber")]
		public String PersonnelNumber { get; set; }

		[XmlAttribute("firstName")]
		public String FirstName { get; set; }

		[XmlAttribute("secondName")]
		public String SecondName { get; set; }

		[XmlAttribute("lastName")]
		public String LastName { get; set; }

		[XmlAttribute("isBlocked")]
		public Boolean IsBlocked { get; set; }
	}
}
