/*
 * Represents the lowest level of the storage tree: each location must belong to a storage unit,
 * and the unit's StorageLocations set is paired with this StorageUnit field. Besides the inherited
 * name and address, a location stores its own address separator character and full address.
 * Nothing here builds FullAddress from the parts. Construction runs the base Initialize first and
 * then this class's. Deserialization uses two protected constructors reached through registered
 * private static factories.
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
  [HierarchyRoot]
  [EntityType]
  public class StorageLocation : StorageHierarchyItem
  {
    #region Properties
    #region StorageUnit : StorageUnit
    /// <summary>
    /// NotNullConstraint makes the unit mandatory. StorageUnit.StorageLocations names this field in
    /// PairTo, so the two are declared as one association.
    /// </summary>
    [Field, NotNullConstraint]
    public StorageUnit StorageUnit
    {
      get { return GetFieldValue<StorageUnit>("StorageUnit"); }
      set { SetFieldValue("StorageUnit", value); }
    }
    #endregion
    #region AddressSeparator : Char
    /// <summary>
    /// AddressSeparator and FullAddress repeat the same pair declared on StorageUnit; both are
    /// plain stored values set from outside.
    /// </summary>
    [Field]
    public char AddressSeparator
    {
      get { return GetFieldValue<char>("AddressSeparator"); }
      set { SetFieldValue("AddressSeparator", value); }
    }
    #endregion
    #region FullAddress : string
    [Field]
    public string FullAddress
    {
      get { return GetFieldValue<string>("FullAddress"); }
      set { SetFieldValue("FullAddress", value); }
    }
    #endregion
    #endregion

    //Auto-generated code for entity deserialization
    [DebuggerHidden]
    public StorageLocation() {
      try {
        Initialize(typeof(StorageLocation));
      }
      catch (Exception exception) {
        InitializationError(typeof(StorageLocation), exception);
        throw;
      }
    }
    [DebuggerHidden]
    [Obsolete("Do not use this method. Instead, use its generic version. Annotate your code with #pragma to suppress this warning.")]
    protected StorageLocation(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }
    [DebuggerHidden]
    [Session.RegisterDeserializerMethodAttribute]
    private static StorageLocation Create_StorageLocation_Instance_For_Json_Deserialization(SerializationInfo info, StreamingContext context)
    {
      return new StorageLocation(info, context);
    }
    [DebuggerHidden]
    protected StorageLocation(Session session, EntityState data)
      : base(session, data)
    {
    }
    [DebuggerHidden]
    [Session.RegisterDeserializerMethodAttribute]
    private static StorageLocation Create_StorageLocation_Instance_With_EntityState(Session session, EntityState data)
    {
      return new StorageLocation(session, data);
    }
  }
}
