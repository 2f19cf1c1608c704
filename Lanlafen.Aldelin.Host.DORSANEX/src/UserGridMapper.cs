/*
 * Projects a stored user entity onto the flat row model of a user grid, given as an expression
 * tree for the base mapper to apply.
 */
using DORSANEX.Core.DO.Repository;
using Lanlafen.DORSANEX.Host.Localization;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class UserGridMapper : MapperBase<DorsanexUser, UserGridModel>
{
  /// <summary>
  /// Blocked mirrors Deactivated, IsSystemUser is true only when SID equals User.SystemUser, and
  /// IdentityProvider is null when the extension or its provider is missing.
  /// </summary>
  protected override System.Linq.Expressions.Expression<System.Func<DorsanexUser, UserGridModel>> MapExpression => entity => new UserGridModel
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
    Position = entity.Position.Name,
    IsSystemUser = entity.SID == User.SystemUser,
    IdentityProvider = entity.Extension != null && entity.Extension.IdentityProvider != null ?  entity.Extension.IdentityProvider.Name : null 
  };
}
