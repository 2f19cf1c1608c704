using System;
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Maps a group with the name of the identity provider it came from, if any; members and
/// memberships are filled by the repository.
/// </summary>
public class GroupMapper<TDto> : MapperBase<Group, TDto>
  where TDto : class, IGroupModel, new()
{
  protected override Expression<Func<Group, TDto>> MapExpression => entity => new TDto
  {
    Id = entity.Id,
    Name = entity.Name,
    Description = entity.Description,
    IdentityProvider = entity.Extension != null && entity.Extension.IdentityProvider != null ? entity.Extension.IdentityProvider.Name : null
  };
}
