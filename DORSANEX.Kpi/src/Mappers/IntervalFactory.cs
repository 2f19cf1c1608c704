using System;
using DORSANEX.Core.DO.Context;
using DORSANEX.Kpi.Entities;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Kpi.Contracts;
using Interval = DORSANEX.Kpi.Entities.Interval;

namespace DORSANEX.Kpi.Mappers;

/// <summary>
/// Copies interval bounds and value from the contract onto a new or existing interval entity.
/// </summary>
public class IntervalFactory : EntityFactoryBase<Interval, Contracts.Interval>
{
  protected override Interval ConstructEntity(Contracts.Interval dto)
  {
    return new Interval(Session);
  }

  protected override void InternalUpdate(Interval entity, Contracts.Interval dto, Boolean isCreation)
  {
    entity.Start = dto.Start;
    entity.End = dto.End;
    // The mapper turns a stored null into NaN, so NaN is turned back into null
    // here.
    entity.Value = dto.Value is Double.NaN ? null : dto.Value;
  }

  public IntervalFactory(IDatabaseContext databaseContext) : base(databaseContext)
  {
  }
}
