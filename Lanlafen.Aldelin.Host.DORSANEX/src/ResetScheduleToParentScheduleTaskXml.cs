/*
 * Task root resetScheduleToParentSchedule, whose only content is a scheduleOwner child element
 * read into Owner.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[XmlRoot("resetScheduleToParentSchedule", Namespace = TaskNamespaces.Tasks)]
public class ResetScheduleToParentScheduleTaskXml : XmlTaskBase
{
  [XmlElement("scheduleOwner")]
  public WorkScheduleOwnerXml Owner { get; set; }
}
