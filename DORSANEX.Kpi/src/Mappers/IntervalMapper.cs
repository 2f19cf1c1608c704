/*
 * Projects an Interval entity into its contract, copying Id, Start and End. A missing Value
 * becomes NaN, and IntervalFactory turns that NaN back into null.
 */
using System;
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Kpi.Entities;
using Interval = DORSANEX.Kpi.Entities.Interval;

namespace DORSANEX.Kpi.Mappers;

public class IntervalMapper : MapperBase<Interval, Contracts.Interval>
{
  protected override Expression<Func<Interval, Contracts.Interval>> MapExpression
  {
    get
    {
      return entity => new Contracts.Interval
      {
        Id = entity.Id,
        Start = entity.Start,
        End = entity.End,
        Value = entity.Value ?? Double.NaN
      };
    }
  }
}
