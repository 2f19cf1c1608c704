/*
 * Adds only the createOrUpdateSubprogramVersion root name; the fields and file initialization come
 * from SubprogramVersionTaskBaseXml.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [XmlRoot("createOrUpdateSubprogramVersion", Namespace = XmlNamespaces.Task)]
    public class CreateOrUpdateSubprogramVersionTaskXml : SubprogramVersionTaskBaseXml
    {
    }
}
