/*
 * Maps a permission entity to any permission DTO type that has a parameterless constructor, both
 * for one item and for a whole query.
 */
using System.Linq;
using DORSANEX.Core.DO.Repository;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class PermissionMapper<TDto> : IMapperBase<PermissionBase, TDto> where TDto : class, IPermissionModel, new()
{
  public TDto Map(PermissionBase source)
  {
    // The DTO copies the fields of the model built here, but GroupId is read straight from
    // source.Group, so that must be set.
    var permission = PermissionModel.CreateModelForPermission(source);
    var result = new TDto
    {
      Id = permission.Id,
      Name = permission.Name,
      PermissionType = permission.PermissionType,
      TextValue = permission.TextValue,
      GroupId = source.Group.Id
    };

    return result;
  }

  public IQueryable<TDto> MapQuery(IQueryable<PermissionBase> query)
  {
    // Map is a method group, so this binds to Enumerable.Select: the query is enumerated and
    // mapped in memory, then wrapped again with AsQueryable.
    return query.Select(Map).AsQueryable();
  }
}
