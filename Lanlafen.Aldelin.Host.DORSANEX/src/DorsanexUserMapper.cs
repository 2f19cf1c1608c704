using System;
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Maps a user with its personnel number and position, as the DorsanexUserModel constructor does.
/// </summary>
public class DorsanexUserMapper<TDto> : MapperBase<DorsanexUser, TDto>
  where TDto : DorsanexUserModel, new()
{
  protected override Expression<Func<DorsanexUser, TDto>> MapExpression => entity => new TDto
  {
    Id = entity.Id,
    SID = entity.SID,
    DisplayName = entity.DisplayName,
    Surname = entity.Surname,
    Name = entity.Name,
    Patronymic = entity.Patronymic,
    Language = entity.Language,
    Blocked = entity.Deactivated,
    PersonnelNumber = entity.PersonnelNumber,
    PositionName = entity.Position != null ? entity.Position.Name : null,
    PositionId = entity.Position != null ? entity.Position.Id : null,
    IsSystemUser = entity.IsSystemUser
  };
}
