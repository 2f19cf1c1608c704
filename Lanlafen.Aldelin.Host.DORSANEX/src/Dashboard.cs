/*
 * Persistent dashboard with a name, option text, global and single flags, linked users and owned
 * widgets. Clone passes itself to the protected copy constructor, which copies the scalar fields,
 * links the same users and builds a fresh copy of each widget through Widget's copy constructor.
 * Every constructor calls Initialize last and reports any failure through InitializationError
 * before rethrowing.
 */
using System;
using System.Collections.Generic;
using Lanlafen.Core;
using Lanlafen.Orm;
using Lanlafen.Orm.Weaving;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [HierarchyRoot]
  [EntityType]
  public class Dashboard : AvailableToTheGroupFromDashboard
  {
    #region Properties
    
    [Field(Length = 1000)]
    public string Name { get; set; }

    [Field(Length = int.MaxValue)]
    public string Options { get; set; }
    
    [Field]
    public bool IsGlobal { get; set; }

    [Field]
    public bool IsSingle { get; set; }

    /// <summary>
    /// Removing a dashboard or a user removes the links between them; both stay otherwise.
    /// </summary>
    [Field]
    [Association(OnOwnerRemove = OnRemoveAction.Clear, OnTargetRemove = OnRemoveAction.Clear)]
    public EntitySet<User> Users { get; set; }

    /// <summary>
    /// Removing the dashboard removes its widgets; removing a widget only drops it from here.
    /// </summary>
    [Field]
    [Association(OnOwnerRemove = OnRemoveAction.Cascade, OnTargetRemove = OnRemoveAction.Clear)]
    public EntitySet<Widget> Widgets { get; set; }
    #endregion

    #region Ctor's

    public Dashboard()
    {
      try
      {
        Initialize(typeof(Dashboard));
      }
      catch (Exception e)
      {
        InitializationError(typeof(Dashboard), e);
        throw;
      }
    }

    /// <summary>
    /// The default false makes every plain Clone() non-global, even when the source is global;
    /// passing null keeps the source's IsGlobal.
    /// </summary>
    protected Dashboard(Dashboard other, bool? isGlobal = false)
    {
      try
      {
        Name = other.Name;
        Options = other.Options;
        IsGlobal = isGlobal ?? other.IsGlobal;
        IsSingle = other.IsSingle;
        AvailableToAll = other.AvailableToAll;

        // The copy points at the same User entities as the source; no users are duplicated.
        Users.AddRange(other.Users);
        // Each widget is copied, so the clone never shares Widget entities with the source.
        foreach (var widget in other.Widgets)
          Widgets.Add(new Widget(widget));
        Initialize(typeof(Dashboard));
      }
      catch (Exception e)
      {
        InitializationError(typeof(Dashboard), e);
        throw;
      }
    }
    #endregion

    public virtual Dashboard Clone(bool? isGlobal = false)
    {
      return new Dashboard(this, isGlobal);
    }
  }
}
