/*
 * Supplies the entity-to-data projection for downtime reasons as an expression, copying scalar
 * fields and building the reason type model in place.
 */
using System;
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class ReferenceBookReasonsOfDowntimeDataMapper : MapperBase<ReferenceBookReasonsOfDowntime, ReferenceBookReasonsOfDowntimeData>
  {
    /// <summary>
    /// Type is always built from entity.ReasonType here, unlike the data class constructor, which
    /// leaves Type null when the reason type is missing.
    /// </summary>
    protected override Expression<Func<ReferenceBookReasonsOfDowntime, ReferenceBookReasonsOfDowntimeData>> MapExpression =>
      entity => new ReferenceBookReasonsOfDowntimeData
      {
        Id = entity.Id,
        Name = entity.Name,
        Category = entity.ReasonCategory,
        Color = entity.Color,
        AllowSetInAnalytics = entity.AllowSetInAnalytics,
        AllowSetInOperator = entity.AllowSetInOperator,
        IsImportant = entity.IsImportant,
        SystemDefinedReasonOfDowntime = entity.SystemDefinedReasonOfDowntime,
        SortOrder = entity.SortOrder,
        Type = new ReferenceBookOfDowntimeReasonTypeModel
        {
          Name = entity.ReasonType.Name,
          InnerGuid = entity.ReasonType.InnerGuid,
          Id = entity.ReasonType.Id,
        },
      };
  }
}
