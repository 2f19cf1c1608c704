/*
 * Maps the client Value contract onto a DerivedValue entity. ConstructEntity creates an entity
 * bound to the factory's Session. InternalUpdate copies the name and equipment id, then looks up
 * the description and configuration by id through the same session.
 */
using System;
using DORSANEX.Core.DO.Context;
using DORSANEX.Kpi.Contracts;
using DORSANEX.Kpi.Entities;
using DORSANEX.Core.DO.Repository;
using Value = DORSANEX.Kpi.Contracts.Value;
using ValueDescription = DORSANEX.Kpi.Entities.ValueDescription;
using Configuration = DORSANEX.Kpi.Entities.Configuration;

namespace DORSANEX.Kpi.Mappers
{
  /// <summary>
  /// Builds and updates derived-value entities from the client Value contract; registered with
  /// Contracts.Value as both input and output type.
  /// </summary>
  public class DerivedValueFactory : EntityFactoryBase<DerivedValue, Value>
  {
    protected override DerivedValue ConstructEntity(Value dto)
    {
      return new DerivedValue(Session);
    }

    protected override void InternalUpdate(DerivedValue entity, Value dto, Boolean isCreation)
    {
      entity.Name = dto.Name;
      entity.EquipmentId = dto.EquipmentId;
      // The ! only silences the nullable-reference warning at compile time, so a null
      // DescriptionId is still passed to Single unchanged.
      entity.Description = Session.Query.Single<ValueDescription>(dto.DescriptionId!);
      entity.Configuration = Session.Query.Single<Entities.Configuration>(dto.ConfigurationId);
    }

    public DerivedValueFactory(IDatabaseContext databaseContext) : base(databaseContext)
    {
    }
  }
}
