/*
 * Overtime reason DTOs: a view model that adds an extra-fields dictionary to
 * ExceedingTimeReasonBaseViewModel, and an input model with the fields that
 * ExceedingTimeReasonFactory reads.
 */
using DORSANEX.Core.Contracts;

using System.Collections.Generic;

namespace Lanlafen.Aldelin.Host.DORSANEX
{

  /// <summary>
  /// Основание для сверхурочной работы
  /// </summary>
  public class ExceedingTimeReasonViewModel : ExceedingTimeReasonBaseViewModel, IExtraFieldsModel
  {
    public Dictionary<string, object> ExtraFields { get; set; } = [];
  }

  public class ExceedingTimeReasonInputModel : IExceedingTimeReasonInputModel
  {
    public long Id { get; set; }
    public string Code { get; set; }
    public string Name { get; set; }
    public string Color { get; set; }
    public bool IsAdditionalTime { get; set; }
    /// <summary>
    /// Nullable so that a missing order can be told apart from zero. The factory's Validate reports
    /// null as a missing required field.
    /// </summary>
    public int? SortOrder { get; set; }
    public Dictionary<string, object> ExtraFields { get; set; } = [];
  }
}
