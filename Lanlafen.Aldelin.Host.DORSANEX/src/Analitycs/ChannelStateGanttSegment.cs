using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs
{
  /// <summary>
  /// Блок для диаграммы Ганта, который содержит информацию о Состояниях Станочного КАнала.
  /// </summary>
  [JsonExcludeTypeInfo]
  public class ChannelStateGanttSegment : GanttSegment
  {
    /// <summary>
    /// Тип станочного состояния.
    /// </summary>
    public MachineStateType MachineStateType { get; set; }
  }
}
