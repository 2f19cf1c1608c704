/*
 * Builds a new DTO of the caller's chosen type from stored downtime autoclassification settings,
 * handing the mapping to MapperBase through the overridden expression.
 */
using System;
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Builds DTOs straight from a stored entity; the expression form lets it run inside queries.
/// </summary>
public class AutoclassificationDowntimeSettingsMapper<TDto> : MapperBase<DowntimeAutoclassificationSettings, TDto>
  where TDto : class, IAutoclassificationDowntimeSettingsModel, new()
{
  /// <summary>
  /// Every entity maps with UseParentSettings set to the constant false, whatever it holds. The
  /// other properties are copied one to one by name, and OwnerId is carried over so the DTO can
  /// tell which unit it belongs to. A setting added to both entity and DTO stays at its default in
  /// the DTO until it is listed here.
  /// </summary>
  protected override Expression<Func<DowntimeAutoclassificationSettings, TDto>> MapExpression =>
    entity => new TDto {
      Id = entity.Id,
      UseParentSettings = false,
      OwnerId = entity.OwnerId,
      AutoclassifyShortDowntimes = entity.AutoclassifyShortDowntimes,
      ShortDowntimeDuration = entity.ShortDowntimeDuration,
      AutoclassifyShortAdjustments = entity.AutoclassifyShortAdjustments,
      ShortAdjustmentDuration = entity.ShortAdjustmentDuration,
      AutoclassifyShortEmergencyStops = entity.AutoclassifyShortEmergencyStops,
      ShortEmergencyStopDuration = entity.ShortEmergencyStopDuration,
      IgnoreShortDowntimesInOperator = entity.IgnoreShortDowntimesInOperator,
      ShortDowntimeDurationInOperator = entity.ShortDowntimeDurationInOperator,
      AutoclassifyPlannedDowntimes = entity.AutoclassifyPlannedDowntimes,
      UseDowntimeClassificationForEmergencyStop = entity.UseDowntimeClassificationForEmergencyStop,
      UseDowntimeClassificationForAdjustment = entity.UseDowntimeClassificationForAdjustment
    };
}
