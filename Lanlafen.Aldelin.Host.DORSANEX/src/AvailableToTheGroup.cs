/*
 * Stores who may see a structural unit as three persisted settings: an inherit flag, an
 * available-to-all flag and a set of groups. Update rewrites all three together so that they stay
 * consistent. Inheriting overrides the other two settings, and available-to-all overrides the
 * group list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public abstract class AvailableToTheGroup : StructuralUnit, IAvailableToTheGroupStructuralUnit, IInheritAvailableToTheGroup
  {
    [Field]
    public bool Inherit
    {
      get
      {
        return GetFieldValue<bool>(nameof(Inherit));
      }
      set
      {
        SetFieldValue(nameof(Inherit), value);
      }
    }

    /// <summary>
    /// Clear on both sides removes the link rows when either this unit or a group is deleted.
    /// </summary>
    [Field, Association(
        OnOwnerRemove = OnRemoveAction.Clear, 
        OnTargetRemove = OnRemoveAction.Clear)]
    public EntitySet<Group> Groups
    {
      get
      {
        return GetFieldValue<EntitySet<Group>>(nameof(Groups));
      }
      set
      {
        SetFieldValue(nameof(Groups), value);
      }
    }

    [Field]
    public bool AvailableToAll
    {
      get
      {
        return GetFieldValue<bool>(nameof(AvailableToAll));
      }
      set
      {
        SetFieldValue(nameof(AvailableToAll), value);
      }
    }

    /// <summary>
    /// Groups is cleared first, so it ends up empty unless both flags are false. Example:
    /// Update([5, 7], false, false) leaves groups 5 and 7; Update([5, 7], true, true) leaves no
    /// groups and AvailableToAll false. Each id is loaded with Query.Single.
    /// </summary>
    public void Update(IEnumerable<long> groupIds, bool inherit, bool availableToAll)
    {
      Groups.Clear();
      Inherit = inherit;
      if (inherit)
      {
        AvailableToAll = false;
        return;
      }
      AvailableToAll = availableToAll;
      if (!AvailableToAll)
      {
        Groups.AddRange(groupIds.Select(g => Query.Single<Group>(g)));
      }
    }
  }
}
