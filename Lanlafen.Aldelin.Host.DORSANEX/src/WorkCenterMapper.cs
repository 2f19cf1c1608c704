/*
 * Expressions that map Equipment to DTOs: a null entity maps to null, otherwise Id and Name are
 * copied.
 */
using System;
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class WorkCenterMapper<TDto> : MapperBase<Equipment, TDto> where TDto : Lanlafen.DORSANEX.Host.Contracts.IdNameModel, new()
  {
    protected override Expression<Func<Equipment, TDto>> MapExpression
    {
      get
      {
        return entity => entity != null
          ? new TDto {Id = entity.Id, Name = entity.Name}
          : (TDto)null;
      }
    }
  }

  public class WorkCenterWithPathMapper : WorkCenterMapper<EquipmentWithPath>
  {
    /// <summary>
    /// Also copies DriverIdentifier and the department's ShortPath as EnterprisePath.
    /// </summary>
    protected override Expression<Func<Equipment, EquipmentWithPath>> MapExpression =>
      entity => entity != null
        ? new EquipmentWithPath
        {
          Id = entity.Id,
          Name = entity.Name,
          DriverIdentifier = entity.DriverIdentifier,
          EnterprisePath = entity.Department.ShortPath,
        }
        : null;
  }
}
