/*
 * Records that one staff user is granted access to one equipment's VNC connection, with a flag for
 * whether control is allowed. The constructor sets equipment, user and flag before calling
 * Initialize; on failure it reports through InitializationError and rethrows.
 */
using System;
using System.Runtime.Serialization;
using Lanlafen.Core;
using Lanlafen.Orm;
using Lanlafen.Orm.Configuration;
using Lanlafen.Orm.Validation;
using Lanlafen.Orm.Weaving;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [HierarchyRoot]
  [Index("Equipment", "Staff",Unique = true)]
  public class VncStaff : DORSANEXDomainObject
  {
    /// <summary>
    /// Removing the equipment deletes the row as well; a user is only marked deleted, never removed.
    /// </summary>
    [Field, NotNullConstraint, Association(OnTargetRemove = OnRemoveAction.Cascade)]
    public Equipment Equipment { get; private set; }

    /// <summary>
    /// The only field with a public setter, so control rights can change after the grant is
    /// created.
    /// </summary>
    [Field]
    public bool AllowControl { get; set; }

    [Field, NotNullConstraint, Association(OnTargetRemove = OnRemoveAction.Clear)]
    public DorsanexUser Staff { get; private set; }

    #region Constructors

    public VncStaff(Equipment equipment, DorsanexUser staff, bool allowControl) : base()
    {
      try
      {
        this.Equipment = equipment;
        Staff = staff;
        AllowControl = allowControl;
        Initialize(typeof(VncStaff));
      }
      catch (Exception e)
      {
        InitializationError(typeof(VncStaff), e);
        throw;
      }
    }

#pragma warning disable 162

    protected VncStaff(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }

    /// <summary>
    /// Passes the session and state straight to the base.
    /// </summary>
    protected VncStaff(Session session, EntityState state)
      : base(session, state)
    {
    }

#pragma warning restore 162

    #endregion
  }
}
