namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Interface of the <see cref="IScheduleTemplateFullModel"/> type.
/// </summary>
public interface IScheduleTemplateFullModel : IScheduleTemplateModel, IModelWithId, IExtraFieldsModel
{
  /// <summary>
  /// Intervals of schedule template.
  /// </summary>
  public IEnumerable<ScheduleTemplateIntervalViewModel> Intervals { get; set; }
}
