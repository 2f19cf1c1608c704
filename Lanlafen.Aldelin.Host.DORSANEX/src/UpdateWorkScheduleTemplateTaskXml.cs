/*
 * Task root updateWorkScheduleTemplate, carrying a name attribute read into TemplateName and a
 * template child element mapped to WorkScheduleTemplateXml.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[XmlRoot("updateWorkScheduleTemplate", Namespace = TaskNamespaces.Tasks)]
public class UpdateWorkScheduleTemplateTaskXml : XmlTaskBase
{
  [XmlAttribute("name")]
  public string TemplateName { get; set; }

  [XmlElement("template")]
  public WorkScheduleTemplateXml Template { get; set; }
}
