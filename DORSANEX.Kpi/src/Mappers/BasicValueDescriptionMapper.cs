using System;
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Kpi.Contracts;

namespace DORSANEX.Kpi.Mappers;

/// <summary>
/// Reverse of BasicValueDescriptionFactory: the definition goes out as Content, with the polling
/// interval.
/// </summary>
public class BasicValueDescriptionMapper : MapperBase<Entities.ValueDescription, BasicValueDescription>
{
  protected override Expression<Func<Entities.ValueDescription, BasicValueDescription>> MapExpression
  {
    get
    {
      return entity => new BasicValueDescription
      {
        Id = entity.Id,
        Name = entity.Name,
        Save = entity.Save,
        PollingInterval = entity.PollingInterval,
        OwnedConfiguration = entity.OwnedConfiguration == null ? null : new IdContainer { Id = entity.OwnedConfiguration.Id },
        Content = entity.Defenition,
        Metadata = entity.Metadata == null ? null : new Contracts.ValueMetadata
        {
          Id = entity.Metadata.Id,
          IsGeneral = entity.Metadata.IsGeneral,
          SortIndex = entity.Metadata.SortIndex,
          Color = entity.Metadata.Color,
          Description = entity.Metadata.Description,
          Format = entity.Metadata.Format
        }
      };
    }
  }
}
