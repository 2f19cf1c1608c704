/*
 * Holds the name, description and address shared by storage zones, units and locations, which all
 * derive from this entity. It carries no HierarchyRoot attribute, while each of those subclasses
 * has one. Name must be neither null nor empty and is marked as a history field. Each subclass
 * constructor implicitly calls the parameterless one here, so building a StorageZone runs
 * Initialize(typeof(StorageHierarchyItem)) first and then Initialize(typeof(StorageZone)). The
 * serialization constructors likewise chain from the subclasses down to this class.
 */
using System;
using System.Runtime.Serialization;
using System.Diagnostics;
using Lanlafen.Core;
using Lanlafen.Orm;
using Lanlafen.Orm.Model;
using Lanlafen.Orm.Configuration;
using Lanlafen.Orm.Weaving;
using Lanlafen.Orm.Validation;
using Lanlafen.Aldelin.Host.Base;
using FieldAttribute = Lanlafen.Orm.FieldAttribute;
using HierarchyRootAttribute = Lanlafen.Orm.HierarchyRootAttribute;
namespace Lanlafen.Aldelin.Host.DORSANEX {

  [EntityType]
  public class StorageHierarchyItem : DORSANEXDomainObject
  {
    #region Properties
    #region Name : string
    [Field, NotNullOrEmptyConstraint]
    [HistoryField]
    [Title("title_name")]
    public string Name
    {
      get { return GetFieldValue<string>("Name"); }
      set { SetFieldValue("Name", value); }
    }
    #endregion
    #region Description : string
    [Field]
    [Title("title_description")]
    public string Description
    {
      get { return GetFieldValue<string>("Description"); }
      set { SetFieldValue("Description", value); }
    }
    #endregion
    #region Address : string
    /// <summary>
    /// A plain stored string with no constraint. Zones add nothing beside it, while units and
    /// locations add their own FullAddress and AddressSeparator fields.
    /// </summary>
    [Field]
    public string Address
    {
      get { return GetFieldValue<string>("Address"); }
      set { SetFieldValue("Address", value); }
    }
    #endregion
    #endregion

    //Auto-generated code for entity deserialization
    [DebuggerHidden]
    public StorageHierarchyItem() {
      try {
        Initialize(typeof(StorageHierarchyItem));
      }
      catch (Exception exception) {
        InitializationError(typeof(StorageHierarchyItem), exception);
        // Rethrowing lets the exception leave the base constructor, so a subclass constructor
        // never reaches its own Initialize once this one has failed.
        throw;
      }
    }
    [DebuggerHidden]
    [Obsolete("Do not use this method. Instead, use its generic version. Annotate your code with #pragma to suppress this warning.")]
    protected StorageHierarchyItem(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }
    [DebuggerHidden]
    [Session.RegisterDeserializerMethodAttribute]
    private static StorageHierarchyItem Create_StorageHierarchyItem_Instance_For_Json_Deserialization(SerializationInfo info, StreamingContext context)
    {
      return new StorageHierarchyItem(info, context);
    }
    [DebuggerHidden]
    protected StorageHierarchyItem(Session session, EntityState data)
      : base(session, data)
    {
    }
    [DebuggerHidden]
    [Session.RegisterDeserializerMethodAttribute]
    private static StorageHierarchyItem Create_StorageHierarchyItem_Instance_With_EntityState(Session session, EntityState data)
    {
      return new StorageHierarchyItem(session, data);
    }

  }
}
