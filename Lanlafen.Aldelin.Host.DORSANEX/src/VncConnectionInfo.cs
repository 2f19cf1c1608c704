/*
 * Persistent VNC connection settings for one equipment item. The constructor binds the equipment,
 * and Update later fills host, port, passwords and proxy from a transfer object.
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
  [Index("Equipment", Unique = true)]
  public class VncConnectionInfo : DORSANEXDomainObject
  {
    /// <summary>
    /// Only one connection record per equipment, enforced by the unique index; removing the
    /// equipment removes this record.
    /// </summary>
    [Field, NotNullConstraint, Association(OnTargetRemove = OnRemoveAction.Cascade)]
    public Equipment Equipment { get; private set; }

    [Field]
    public string Host { get; private set; }

    [Field]
    public int Port { get; private set; }

    [Field]
    public string ViewPassword { get; private set; }

    [Field]
    public string ControlPassword { get; private set; }

    [Field]
    public string Proxy { get; private set; }

    #region Constructors

    /// <summary>
    /// Only Equipment is set here; the string fields start null and Port starts at 0 until Update
    /// is called.
    /// </summary>
    public VncConnectionInfo(Equipment equipment) : base()
    {
      try {
          this.Equipment = equipment;
          Initialize(typeof(VncConnectionInfo));
      }
      catch(Exception e) {
        InitializationError(typeof(VncConnectionInfo), e);
        throw;
      }
    }

#pragma warning disable 162

    protected VncConnectionInfo(SerializationInfo info, StreamingContext context)
    : base(info, context)
    {
    }

    /// <summary>
    /// Base-only constructor that sets no fields.
    /// </summary>
    protected VncConnectionInfo(Session session, EntityState state)
    : base (session, state)
    {
    }

#pragma warning restore 162

    #endregion

    /// <summary>
    /// Overwrites all five connection fields with the DTO's values, nulls included; Equipment
    /// cannot be changed after construction.
    /// </summary>
    public void Update(VncConnectionDto vncConnectionDto)
    {
      Host = vncConnectionDto.Host;
      Port = vncConnectionDto.Port;
      ViewPassword = vncConnectionDto.ViewPassword;
      ControlPassword = vncConnectionDto.ControlPassword;
      Proxy = vncConnectionDto.Proxy;
    }
  }
}
