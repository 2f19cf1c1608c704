/*
 * One user's data in security XML: personal attributes, a blocked flag, and three nested
 * collections that each start as an empty instance. Clone builds a copy of the user.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [XmlType(TypeName = "userData", Namespace = XmlNamespaces.Security)]
    public class UserDataXml
    {
        [XmlAttribute("personnelNumber")]
        public string PersonnelNumber { get; set; }

        [XmlAttribute("displayName")]
        public string DisplayName { get; set; }

        [XmlAttribute("firstName")]
        public string FirstName { get; set; }

        [XmlAttribute("secondName")]
        public string SecondName { get; set; }

        [XmlAttribute("lastName")]
        public string LastName { get; set; }

        [XmlAttribute("position")]
        public string Position { get; set; }

        [XmlAttribute("isBlocked")]
        public bool IsBlocked { get; set; }

        /// <summary>
        /// Initialized here so a fresh object never has a null collection; the serializer replaces
        /// it when the element is present.
        /// </summary>
        [XmlElement("logins")]
        public LoginXmlCollection Logins { get; set; } = new LoginXmlCollection();

        [XmlElement("contacts")]
        public ContactXmlCollection Contacts { get; set; } = new ContactXmlCollection();

        [XmlElement("equipmentAssignments")]
        public EquipmentAssignmentXmlCollection EquipmentAssignment { get; set; } = new EquipmentAssignmentXmlCollection();

        /// <summary>
        /// Copies the scalar values and builds new login and contact collections around shallow
        /// array clones, so the arrays are separate but the items are shared. EquipmentAssignment
        /// is not set, so the clone keeps the empty default from its initializer.
        /// </summary>
        public UserDataXml Clone() => new()
        {
            PersonnelNumber = PersonnelNumber,
            DisplayName = DisplayName,
            FirstName = FirstName,
            SecondName = SecondName,
            LastName = LastName,
            Position = Position,
            IsBlocked = IsBlocked,
            Logins = new()
            {
                InnerList = Logins.InnerList.Clone() as LoginBaseXml[],
                UpdateMethod = Logins.UpdateMethod
            },
            Contacts = new ()
            {
                InnerList = Contacts.InnerList.Clone() as ContactBaseXml[],
                UpdateMethod = Contacts.UpdateMethod
            }
        };
    }
}
