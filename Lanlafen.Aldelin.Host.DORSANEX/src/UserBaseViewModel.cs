/*
 * Base user view: name parts, language, personnel number, position and flags, all settable so
 * mappers can fill them through object initializers.
 */
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Repository;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.DORSANEX.Host.Localization;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[JsonExcludeTypeInfo]
public class UserBaseViewModel : IIdContainer, IUserModel
{
  public long Id { get; set; }

  public string SID { get; set; }

  public string Name { get; set; }

  public string Patronymic { get; set; }

  public string Surname { get; set; }

  public string Language { get; set; }

  public string DisplayName { get; set; }

  public string PersonnelNumber { get; set; }

  public PositionBaseViewModel Position { get; set; }

  /// <summary>
  /// When filled by UserMapper, this takes the entity's Deactivated flag.
  /// </summary>
  public bool Blocked { get; set; }

  /// <summary>
  /// When filled by UserMapper, this is true only when SID equals User.SystemUser.
  /// </summary>
  public bool IsSystemUser { get; set; }
  public string IdentityProvider { get; set; }
}
