using System;
using System.Linq;
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Kpi.Contracts;

namespace DORSANEX.Kpi.Mappers;

/// <summary>
/// Reverse of ConfigurationFactory: the configuration with its values, their metadata and its
/// equipment ids.
/// </summary>
public class ConfigurationMapper : MapperBase<Entities.Configuration, Contracts.Configuration>
{
  protected override Expression<Func<Entities.Configuration, Contracts.Configuration>> MapExpression
  {
    get
    {
      return entity => new Contracts.Configuration
      {
        Id = entity.Id,
        Name = entity.Name,
        RunOnStartup = entity.RunOnStartup,
        IsStopped = entity.IsStopped,
        PollingInterval = entity.PollingInterval,
        StartPoint = entity.StartPoint,
        StorageId = entity.Storage == null ? 0 : entity.Storage.Id,
        DelayRule = entity.DelayRule,
        Equipment = entity.Equipment.Select(e => new IdContainer { Id = e.EquipmentId }).ToArray(),
        BasicValues = entity.BasicValues.Select(v => new BasicValueDescription
        {
          Id = v.Id,
          Name = v.Name,
          Save = v.Save,
          PollingInterval = v.PollingInterval,
          OwnedConfiguration = new IdContainer { Id = entity.Id },
          Content = v.Defenition,
          Metadata = v.Metadata == null ? null : new Contracts.ValueMetadata
          {
            Id = v.Metadata.Id,
            IsGeneral = v.Metadata.IsGeneral,
            SortIndex = v.Metadata.SortIndex,
            Color = v.Metadata.Color,
            Description = v.Metadata.Description,
            Format = v.Metadata.Format
          }
        }).ToArray(),
        DerivedValues = entity.DerivedValues.Select(v => new Contracts.ValueDescription
        {
          Id = v.Id,
          Name = v.Name,
          Save = v.Save,
          OwnedConfiguration = new IdContainer { Id = entity.Id },
          Content = v.Defenition,
          Metadata = v.Metadata == null ? null : new Contracts.ValueMetadata
          {
            Id = v.Metadata.Id,
            IsGeneral = v.Metadata.IsGeneral,
            SortIndex = v.Metadata.SortIndex,
            Color = v.Metadata.Color,
            Description = v.Metadata.Description,
            Format = v.Metadata.Format
          }
        }).ToArray()
      };
    }
  }
}
