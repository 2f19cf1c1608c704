/*
 * Builds, as an expression, the projection from a DorsanexUser to any user DTO with a
 * parameterless constructor, handing the nested Position to an injected position mapper kept in a
 * field that the expression captures.
 */
using System;
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.DORSANEX.Host.Localization;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class UserMapper<TDto>(IMapperBase<ReferenceBookOfPositions, PositionBaseViewModel> positionMapper) 
  : MapperBase<DorsanexUser, TDto>
  where TDto : class, IUserModel, new()
{
  private readonly IMapperBase<ReferenceBookOfPositions, PositionBaseViewModel> positionMapper = positionMapper;

  /// <summary>
  /// Blocked takes Deactivated, and IdentityProvider falls back to null when either Extension or
  /// its IdentityProvider is null. Unlike the id-name mappers, the entity itself is not
  /// null-checked here.
  /// </summary>
  protected override Expression<Func<DorsanexUser, TDto>> MapExpression => entity => new TDto
  {
    Id = entity.Id, 
    SID = entity.SID, 
    Name = entity.Name, 
    Patronymic = entity.Patronymic, 
    Surname = entity.Surname, 
    Language = entity.Language, 
    DisplayName = entity.DisplayName, 
    Blocked = entity.Deactivated, 
    PersonnelNumber = entity.PersonnelNumber,
    Position = positionMapper.Map(entity.Position),
    IsSystemUser = entity.SID == User.SystemUser,
    IdentityProvider = entity.Extension != null && entity.Extension.IdentityProvider != null ?  entity.Extension.IdentityProvider.Name : null 
  };
}
