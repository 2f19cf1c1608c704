/*
 * Defines one staff result entry that XmlSerializer writes as the XML type taskResultStaff. The
 * record identifier, personnel number and the person's names and position are stored as
 * attributes.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [XmlType("taskResultStaff")]
    public class XmlTaskResultStaff : XmlTaskResultBase
    {
        [XmlAttribute("id")]
        public long Id { get; set; }

        /// <summary>
        /// Kept as an int, so XmlSerializer rejects a non-numeric personnelNumber attribute when
        /// deserializing.
        /// </summary>
        [XmlAttribute("personnelNumber")]
        public int PersonnelNumber { get; set; }

        [XmlAttribute("firstName")]
        public string FirstName { get; set; }

        [XmlAttribute("secondName")]
        public string SecondName { get; set; }

        [XmlAttribute("lastName")]
        public string LastName { get; set; }

        [XmlAttribute("position")]
        public string Position { get; set; }
    }
}
