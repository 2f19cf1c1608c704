/*
 * Maps a work schedule template in the catalog namespace, with its name, day count and shift list,
 * plus whatever ExtraFieldContainerXml adds.
 */
using System;
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[XmlType("workScheduleTemplate", Namespace = TaskNamespaces.Catalog)]
public class WorkScheduleTemplateXml : ExtraFieldContainerXml
{
  [XmlAttribute("name")]
  public string Name { get; set; }

  /// <summary>
  /// DaysCount is a plain int attribute, and nothing in this type ties it to the number of shifts.
  /// </summary>
  [XmlAttribute("daysCount")]
  public int DaysCount { get; set; }

  /// <summary>
  /// Period of shifts in repeated interval.
  /// </summary>
  [XmlArray("shifts")]
  [XmlArrayItem("shift", typeof(WorkScheduleTemplateShiftXml), Namespace = TaskNamespaces.Catalog)]
  public WorkScheduleTemplateShiftXml[] Shifts { get; set; } = Array.Empty<WorkScheduleTemplateShiftXml>();
}
