/*
 * Copies a user entity's identity, name and status fields once in the constructor into init-only
 * properties, which cannot be set after construction.
 */
using Lanlafen.DORSANEX.Host.Contracts;
using System.Linq;

namespace Lanlafen.Aldelin.Host.Security
{
  [JsonExcludeTypeInfo]
  public class UserInfo
  {
    public long Id { get; init; }

    public string SID { get; init; }

    public string Language { get; init; }

    public bool Deactivated { get; init; }

    public bool Deleted { get; init; }

    public string DisplayName { get; init; }

    public string Surname { get; init; }

    public string Name { get; init; }

    public string Patronymic { get; init; }

    public bool IsApplicationUser { get; init; }

    public UserInfo(User user)
    {
      Id = user.Id;
      SID = user.SID;
      Language = user.Language;
      Deactivated = user.Deactivated;
      Deleted = user.Deleted;
      DisplayName= user.DisplayName;
      Surname = user.Surname;
      Name = user.Name;
      Patronymic = user.Patronymic;
      // True when any of the user's logins is an ApplicationLogin; the Logins collection is
      // enumerated at construction.
      IsApplicationUser = user.Logins.OfType<ApplicationLogin>().Any();
    }
  }
}
