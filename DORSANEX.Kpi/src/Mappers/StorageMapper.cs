/*
 * Projects a Storage entity into its contract with Id, Name and ConnectionString. These are the
 * fields StorageFactory writes back, plus the entity's Id.
 */
using System;
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Kpi.Contracts;
using DORSANEX.Kpi.Entities;
using Storage = DORSANEX.Kpi.Entities.Storage;

namespace DORSANEX.Kpi.Mappers;

public class StorageMapper : MapperBase<Storage, Contracts.Storage>
{
  protected override Expression<Func<Storage, Contracts.Storage>> MapExpression
  {
    get
    {
      return entity => new Contracts.Storage
      {
        Id = entity.Id,
        Name = entity.Name,
        ConnectionString = entity.ConnectionString
      };
    }
  }
}
