/*
 * Declares a persisted group set and an available-to-all flag on a domain object that has no
 * inherit flag. The group association clears link rows when either the owner or a group is
 * removed, and Update here writes neither field.
 */
using System.Collections.Generic;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public abstract class AvailableToTheGroupFromDashboard : DORSANEXDomainObject, IAvailableToTheGroup
  {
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

    public void Update(IEnumerable<long> groupIds, bool availableToAll)
    {
    }
  }
}
