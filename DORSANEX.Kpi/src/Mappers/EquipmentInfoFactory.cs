/*
 * Builds EquipmentInfo entities from an IdContainer: ConstructEntity creates an empty entity tied
 * to the base class's Session, and InternalUpdate fills it in.
 */
using System;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Kpi.Contracts;
using DORSANEX.Kpi.Entities;

namespace DORSANEX.Kpi.Mappers;

public class EquipmentInfoFactory : EntityFactoryBase<EquipmentInfo, IdContainer>
{
  protected override EquipmentInfo ConstructEntity(IdContainer dto)
  {
    return new EquipmentInfo(Session);
  }

  /// <summary>
  /// Copies the container's Id into EquipmentId, not into the entity's own Id, and does the same
  /// whether isCreation is true or false.
  /// </summary>
  protected override void InternalUpdate(EquipmentInfo entity, IdContainer dto, Boolean isCreation)
  {
    entity.EquipmentId = dto.Id;
  }

  public EquipmentInfoFactory(IDatabaseContext databaseContext) : base(databaseContext)
  {
  }
}
