/*
 * Extends the base group view with two member collections; both default to empty arrays, so
 * readers can enumerate them without null checks unless a caller assigns null.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.DORSANEX.Host.Localization;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class GroupViewModel : GroupBaseViewModel, IGroupExtendedModel
{
  public IEnumerable<GroupMemberModel> Members { get; set; } = [];
  public IEnumerable<GroupMemberModel> Memberships { get; set; } = [];
}
