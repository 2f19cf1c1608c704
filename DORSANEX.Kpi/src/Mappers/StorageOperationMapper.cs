/*
 * Projects a StorageOperation entity into its contract. It copies the operation's settings and
 * reduces the Storage and Configuration references to their ids.
 */
using System;
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Kpi.Contracts;
using DORSANEX.Kpi.Entities;
using StorageOperation = DORSANEX.Kpi.Entities.StorageOperation;

namespace DORSANEX.Kpi.Mappers;

public class StorageOperationMapper : MapperBase<StorageOperation, Contracts.StorageOperation>
{
  protected override Expression<Func<StorageOperation, Contracts.StorageOperation>> MapExpression
  {
    get
    {
      // Only the ids of the two referenced entities are read, which are the ids
      // StorageOperationFactory resolves back into entities.
      return entity => new Contracts.StorageOperation
      {
        Id = entity.Id,
        ShouldSuspendContext = entity.ShouldSuspendContext,
        OperationOptions = entity.OperationOptions,
        Priority = entity.Priority,
        StorageId = entity.Storage.Id,
        ConfigurationId = entity.Configuration.Id
      };
    }
  }
}
