using System;
using System.Linq;
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Kpi.Entities;

namespace DORSANEX.Kpi.Mappers;

/// <summary>
/// Reverse of DerivedValueFactory: a stored value with its intervals.
/// </summary>
public class DerivedValueMapper : MapperBase<DerivedValue, Contracts.Value>
{
  protected override Expression<Func<DerivedValue, Contracts.Value>> MapExpression
  {
    get
    {
      return entity => new Contracts.Value
      {
        Id = entity.Id,
        Name = entity.Name,
        ConfigurationId = entity.Configuration == null ? 0 : entity.Configuration.Id,
        DescriptionId = entity.Description == null ? 0 : entity.Description.Id,
        EquipmentId = entity.EquipmentId,
        Intervals = entity.Intervals.OrderBy(i => i.Start).Select(i => new Contracts.Interval
        {
          Id = i.Id,
          Start = i.Start,
          End = i.End,
          Value = i.Value ?? double.NaN
        }).ToArray()
      };
    }
  }
}
