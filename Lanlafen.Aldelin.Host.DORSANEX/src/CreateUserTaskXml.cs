/*
 * Task read from a createUser root, carrying one userData element with the user's full data.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [XmlRoot("createUser", Namespace = XmlNamespaces.Task)]
    public class CreateUserTaskXml : XmlTaskBase
    {
        [XmlElement("userData")]
        public UserDataXml User { get; set; }
    }
}
