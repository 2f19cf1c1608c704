using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Представляет сущность XML, определяющий интервал рабочего графика.
  /// </summary>
  [XmlType("workScheduleInterval", Namespace = "http://x-tensive.com/dorsanex/catalog")]
  public class WorkScheduleIntervalXml
  {
    /// <summary>
    /// Возвращает или устанавливает смену интервала.
    /// </summary>
    [XmlAttribute("ownedShift")]
    public string Shift { get; set; }

    /// <summary>
    /// Возвращает или устанавливает начальное время интервала.
    /// </summary>
    [XmlAttribute("start")]
    public string StartString { get; set; }

    /// <summary>
    /// Возвращает или устанавливает конечное время интервала.
    /// </summary>
    [XmlAttribute("end")]
    public string EndString { get; set; }

    /// <summary>
    /// Time-of-day view over the "start" attribute; only the string is written to XML, and each
    /// read parses it again.
    /// </summary>
    [XmlIgnore]
    public XmlTimeSpan Start { get => (XmlTimeSpan) XmlTimeSpanHelper.Deserialize(StartString); set => StartString = XmlTimeSpanHelper.Serialize((TimeSpan) value); }

    /// <summary>
    /// Time-of-day view over the "end" attribute; setting it rewrites EndString through the same
    /// helper used for reading.
    /// </summary>
    [XmlIgnore]
    public XmlTimeSpan End { get => (XmlTimeSpan) XmlTimeSpanHelper.Deserialize(EndString); set => EndString = XmlTimeSpanHelper.Serialize((TimeSpan) value); }
  }
}
