/*
 * Maps file entities to FileViewModel-based DTOs, carrying the entity's Data as FileData together
 * with Id and FileName.
 */
using System;
using System.Linq.Expressions;

using DORSANEX.Core.DO.Repository;


namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class FileMapper<TDto> : MapperBase<Lanlafen.Aldelin.Host.DORSANEX.File, TDto>
    where TDto : FileViewModel, new()
  {
    /// <summary>
    /// A null entity yields null.
    /// </summary>
    protected override Expression<Func<Lanlafen.Aldelin.Host.DORSANEX.File, TDto>> MapExpression => entity =>
    entity != null ? new TDto()
    {
      Id = entity.Id,
      FileName = entity.FileName,
      FileData = entity.Data
    } : null;
  }
}
