/*
 * Task holding one userData element; UserPackTaskXml collects several of these, keyed by the
 * user's personnel number.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [XmlRoot("createOrUpdateUser", Namespace = XmlNamespaces.Task)]
    public class CreateOrUpdateUserTaskXml : XmlTaskBase
    {
        [XmlElement("userData")]
        public UserDataXml User { get; set; }
    }
}
