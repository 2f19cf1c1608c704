using System.Collections.Generic;
using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Position fields without extra fields.
  /// </summary>
  public class PositionBaseViewModel : IIdContainer, IPositionModel
  {
    public long Id { get; set; }
    public string Name { get; set; }
  }

  /// <summary>
  /// Adds extra fields to the base view; the dictionary starts empty, never null.
  /// </summary>
  public class PositionViewModel : PositionBaseViewModel, IExtraFieldsModel
  {
    public Dictionary<string, object> ExtraFields { get; set; } = new();
  }

  /// <summary>
  /// Input for creating or updating a position; ExtraFields defaults to an empty dictionary.
  /// </summary>
  public class PositionInputModel : IPositionInputModel
  {
    public long Id { get; set; }
    public string Name { get; set; }
    public Dictionary<string, object> ExtraFields { get; set; } = new();
  }
}
