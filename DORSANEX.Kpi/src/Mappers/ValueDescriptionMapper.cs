using System;
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Kpi.Contracts;

namespace DORSANEX.Kpi.Mappers;

/// <summary>
/// Reverse of ValueDescriptionFactory: the definition goes out as Content.
/// </summary>
public class ValueDescriptionMapper : MapperBase<Entities.ValueDescription, Contracts.ValueDescription>
{
  protected override Expression<Func<Entities.ValueDescription, Contracts.ValueDescription>> MapExpression
  {
    get
    {
      return entity => new Contracts.ValueDescription
      {
        Id = entity.Id,
        Name = entity.Name,
        Save = entity.Save,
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
