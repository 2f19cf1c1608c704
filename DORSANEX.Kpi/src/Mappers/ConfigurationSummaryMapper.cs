using System;
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Kpi.Contracts;

namespace DORSANEX.Kpi.Mappers;

/// <summary>
/// The listing view of a configuration: counts in place of its sets.
/// </summary>
public class ConfigurationSummaryMapper : MapperBase<Entities.Configuration, ConfigurationSummary>
{
  protected override Expression<Func<Entities.Configuration, ConfigurationSummary>> MapExpression
  {
    get
    {
      return entity => new ConfigurationSummary
      {
        Id = entity.Id,
        Name = entity.Name,
        IsRunning = !entity.IsStopped,
        StartPoint = entity.StartPoint,
        StorageId = entity.Storage == null ? 0 : entity.Storage.Id,
        EquipmentCount = entity.Equipment.Count,
        BasicValuesCount = entity.BasicValues.Count,
        DerivedValuesCount = entity.DerivedValues.Count
      };
    }
  }
}
