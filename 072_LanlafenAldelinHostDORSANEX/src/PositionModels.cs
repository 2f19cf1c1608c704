using DORSANEX.Core.Contracts;

using System.Collections.Generic;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Должности
  /// </summary>
  public class PositionBaseViewModel : IIdContainer, IPositionModel
  {
    public long Id { get; set; }

    public string Name { get; set; }
  }

  /// <summary>
  /// Должности с дополнительными полями
  /// </summary>
  public class PositionViewModel : PositionBaseViewModel, IExtraFieldsModel
  {
    public Dictionary<string, object> ExtraFields { get; set; } = [];
  }

  /// <summary>
  /// Input for creating or updating a position, with its custom field values.
  /// </summary>
  public class PositionInputModel : IPositionInputModel
  {
    public long Id { get; set; }
    public string Name { get; set; }
    public Dictionary<string, object> ExtraFields { get; set; } = [];
  }
}
