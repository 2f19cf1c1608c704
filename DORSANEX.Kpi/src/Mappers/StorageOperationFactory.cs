/*
 * Builds StorageOperation entities from their contract. The scalar settings are copied across, and
 * the Storage and Configuration references are looked up by id through the Session's query.
 */
using System;
using DORSANEX.Core.DO.Context;
using DORSANEX.Kpi.Contracts;
using DORSANEX.Kpi.Entities;
using Storage = DORSANEX.Kpi.Entities.Storage;
using StorageOperation = DORSANEX.Kpi.Entities.StorageOperation;
using Configuration = DORSANEX.Kpi.Entities.Configuration;
using DORSANEX.Core.DO.Repository;

namespace DORSANEX.Kpi.Mappers;

public class StorageOperationFactory : EntityFactoryBase<StorageOperation, Contracts.StorageOperation>
{
  protected override StorageOperation ConstructEntity(Contracts.StorageOperation dto)
  {
    return new StorageOperation(Session);
  }

  /// <summary>
  /// Runs the same steps on creation and on update, so every update reloads both references from
  /// the ids in the contract.
  /// </summary>
  protected override void InternalUpdate(StorageOperation entity, Contracts.StorageOperation dto, Boolean isCreation)
  {
    entity.ShouldSuspendContext = dto.ShouldSuspendContext;
    entity.OperationOptions = dto.OperationOptions;
    entity.Priority = dto.Priority;
    // The contract carries only ids, so Single loads the referenced entities through the same
    // Session the operation belongs to.
    entity.Storage = Session.Query.Single<Storage>(dto.StorageId);
    entity.Configuration = Session.Query.Single<Entities.Configuration>(dto.ConfigurationId);
  }

  public StorageOperationFactory(IDatabaseContext databaseContext) : base(databaseContext)
  {
  }
}
