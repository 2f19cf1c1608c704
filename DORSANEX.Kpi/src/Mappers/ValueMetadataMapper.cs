/*
 * Maps stored ValueMetadata entities to contract objects, copying five fields. The mapping is
 * written as an expression, so the projection can also be used inside queries.
 */
namespace DORSANEX.Kpi.Mappers
{
  using System;
  using System.Linq.Expressions;
  using Core.DO.Repository;
  using Entities;

  public class ValueMetadataMapper : MapperBase<ValueMetadata, Contracts.ValueMetadata>
  {
    protected override Expression<Func<ValueMetadata, Contracts.ValueMetadata>> MapExpression =>
      entity => new Contracts.ValueMetadata
      {
        IsGeneral = entity.IsGeneral,
        SortIndex = entity.SortIndex,
        Color = entity.Color,
        Description = entity.Description,
        Format = entity.Format
      };
  }
}
