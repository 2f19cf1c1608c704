using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Values are single bits from 2 to 512, and bit 1 is not assigned. AllEquipment is 768, which is
  /// 256 plus 512, so HasFlag(AllEquipment) is true only when both equipment bits are set.
  /// </summary>
  [Flags]
  public enum TreeViewItemsInclusion
  {
    /// <summary>
    /// Zero means no items. HasFlag(Default) is always true, so test it with equality.
    /// </summary>
    Default = 0,

    Storage = 2,
    Modules = 4,
    Logs = 8,
    Indicators = 16,
    Operators = 32,
    Foremen = 64,
    MagazinesAndPlaces = 128,

    /// <summary>
    /// Входят в контур связи
    /// </summary>
    ConnectedEquipment = 256,
    /// <summary>
    /// Не входят в контур связи
    /// </summary>
    DisconnectedEquipment = 512,
    /// <summary>
    /// Все
    /// </summary>
    AllEquipment = 768
  }
}
