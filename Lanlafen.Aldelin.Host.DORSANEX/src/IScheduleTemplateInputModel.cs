namespace Lanlafen.Aldelin.Host.DORSANEX;

using Contracts;
using global::DORSANEX.Core.Contracts;

/// <summary>
/// Interface of the <see cref="IScheduleTemplateInputModel"/> type.
/// </summary>
public interface IScheduleTemplateInputModel : IIdContainer, IExtraFieldsModel
{
  /// <summary>
  /// The name.
  /// </summary>
  string Name { get; set; }

  /// <summary>
  /// The type of schedule template <see cref="ScheduleTemplateType"/>.
  /// </summary>
  ScheduleTemplateType TemplateType { get; set; }

  /// <summary>
  /// Intervals of schedule template.
  /// </summary>
  IEnumerable<ScheduleTemplateIntervalInputModel> Intervals { get; set; }
}
