/*
 * Permission view shaped like PermissionViewModel but without GroupId; Value holds group members
 * instead, has no default and stays null until assigned.
 */
using System.Collections.Generic;
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.DORSANEX.Host.Localization;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class SubjectPermissionViewModel
{
  public long Id { get; set; }
  public string Name { get; set; }
  public string TextValue { get; set; }
  public PermissionType PermissionType { get; set; }
  public IEnumerable<GroupMemberModel> Value { get; set; }
}
