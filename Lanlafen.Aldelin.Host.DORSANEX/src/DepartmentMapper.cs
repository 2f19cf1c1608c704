/*
 * Maps department entities to IdNameModel-based DTOs, copying Id and Name.
 */
using DORSANEX.Core.DO.Repository;

using System;
using System.Linq.Expressions;

using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class DepartmentMapper<TDto> : MapperBase<DORSANEXDepartment, TDto>
    where TDto : IdNameModel, new()
  {
    /// <summary>
    /// A null entity maps to null rather than to an empty TDto.
    /// </summary>
    protected override Expression<Func<DORSANEXDepartment, TDto>> MapExpression => entity =>
    entity != null ? new TDto() { Id = entity.Id, Name = entity.Name} : null;
  }
}
