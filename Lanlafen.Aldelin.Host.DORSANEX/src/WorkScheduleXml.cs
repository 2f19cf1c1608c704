/*
 * Empty type named workSchedule in XML, with no mapped members.
 */
using System.Xml.Serialization;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[XmlType("workSchedule")]
public class WorkScheduleXml
{
}
