/*
 * Root element removeWorkScheduleTemplate in the tasks namespace, carrying only a name attribute
 * that is read into TemplateName.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[XmlRoot("removeWorkScheduleTemplate", Namespace = TaskNamespaces.Tasks)]
public class RemoveWorkScheduleTemplateTaskXml : XmlTaskBase
{
  [XmlAttribute("name")]
  public string TemplateName { get; set; }
}
