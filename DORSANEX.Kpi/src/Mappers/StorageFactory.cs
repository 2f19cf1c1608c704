/*
 * Creates Storage entities tied to the base class's Session and fills them with the name and
 * connection string from a Storage contract.
 */
using System;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Kpi.Contracts;
using DORSANEX.Kpi.Entities;
using Storage = DORSANEX.Kpi.Entities.Storage;

namespace DORSANEX.Kpi.Mappers;

public class StorageFactory : EntityFactoryBase<Storage, Contracts.Storage>
{
  protected override Storage ConstructEntity(Contracts.Storage dto)
  {
    return new Storage(Session);
  }

  /// <summary>
  /// Runs the same copy on creation and on update. The contract's Id is never read here.
  /// </summary>
  protected override void InternalUpdate(Storage entity, Contracts.Storage dto, Boolean isCreation)
  {
    entity.ConnectionString = dto.ConnectionString;
    entity.Name = dto.Name;
  }

  public StorageFactory(IDatabaseContext databaseContext) : base(databaseContext)
  {
  }
}
