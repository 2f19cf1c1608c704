/*
 * Binds the createSubprogramVersion root name to the shared subprogram version fields and their
 * initialization.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [XmlRoot("createSubprogramVersion", Namespace = XmlNamespaces.Task)]
    public class CreateSubprogramVersionTaskXml : SubprogramVersionTaskBaseXml
    {
    }
}
