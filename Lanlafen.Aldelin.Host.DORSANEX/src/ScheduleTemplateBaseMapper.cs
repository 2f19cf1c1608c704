using DORSANEX.Core.DO.Repository;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Mapper.
/// </summary>
public class ScheduleTemplateBaseMapper : MapperBase<ScheduleTemplate, ScheduleTemplateBaseModel>
{
  /// <inheritdoc />
  protected override Expression<Func<ScheduleTemplate, ScheduleTemplateBaseModel>> MapExpression => entity => new ScheduleTemplateBaseModel
  {
    Id = entity.Id,
    Name = entity.Name,
    DaysCount = entity.DaysCount,
  };
}
