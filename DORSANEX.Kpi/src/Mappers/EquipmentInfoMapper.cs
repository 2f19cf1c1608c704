/*
 * Projects an EquipmentInfo entity into an IdContainer whose Id is the entity's EquipmentId, the
 * value EquipmentInfoFactory writes back.
 */
using System;
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Kpi.Contracts;
using DORSANEX.Kpi.Entities;

namespace DORSANEX.Kpi.Mappers;

public class EquipmentInfoMapper : MapperBase<EquipmentInfo, IdContainer>
{
  protected override Expression<Func<EquipmentInfo, IdContainer>> MapExpression
  {
    get { return entity => new IdContainer { Id = entity.EquipmentId }; }
  }
}
