namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Interface of the <see cref="IScheduleTemplateModel"/> type.
/// </summary>
public interface IScheduleTemplateModel : IModelWithId
{
  /// <summary>
  /// The name.
  /// </summary>
  string Name { get; set; }

  /// <summary>
  /// The type of schedule template <see cref="ScheduleTemplateType"/>.
  /// </summary>
  ScheduleTemplateType TemplateType {get; set;}
}
