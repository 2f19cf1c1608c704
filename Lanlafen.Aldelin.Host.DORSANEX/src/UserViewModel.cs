/*
 * Full user view that adds logins, group memberships, contacts and work centers to the base user
 * view; the collections default to empty arrays, while Logins stays null until set.
 */
using System.Collections.Generic;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[JsonExcludeTypeInfo]
public class UserViewModel : UserBaseViewModel, IUserExtendedModel
{
  public UserLoginsViewModel Logins { get; set; }
  public IEnumerable<GroupModel> Memberships { get; set; } = [];
  public IEnumerable<ContactModel> Contacts { get; set; } = [];
  public IEnumerable<UserWorkCenterViewModel> WorkCenters { get; set; } = [];
}
