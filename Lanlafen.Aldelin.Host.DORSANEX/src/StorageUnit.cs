/*
 * Represents the middle level of the storage tree, between a zone and its locations. StorageZone
 * is required and is the far end of the zone's StorageUnits set. StorageLocations is the set that
 * each StorageLocation's StorageUnit field pairs with. Like a location, a unit keeps its own
 * address separator and full address as stored fields. Construction runs Initialize for
 * StorageHierarchyItem and then for StorageUnit, rethrowing after InitializationError on failure.
 * Two protected constructors with registered private static factories handle deserialization.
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
  public class StorageUnit : StorageHierarchyItem
  {
    #region Properties
    #region StorageZone : StorageZone
    /// <summary>
    /// A required link; StorageZone.StorageUnits names this field in PairTo.
    /// </summary>
    [Field, NotNullConstraint]
    public StorageZone StorageZone
    {
      get { return GetFieldValue<StorageZone>("StorageZone"); }
      set { SetFieldValue("StorageZone", value); }
    }
    #endregion
    #region StorageLocations : EntitySet<StorageLocation>
    /// <summary>
    /// The declared actions are Cascade when this unit is removed and Clear when a location is
    /// removed. The setter is public here, unlike the private setter on StorageZone.StorageUnits.
    /// </summary>
    [Field, Association(PairTo = "StorageUnit", OnOwnerRemove = OnRemoveAction.Cascade, OnTargetRemove = OnRemoveAction.Clear)]
    public EntitySet<StorageLocation> StorageLocations
    {
      get { return GetFieldValue<EntitySet<StorageLocation>>("StorageLocations"); }
      set { SetFieldValue("StorageLocations", value); }
    }
    #endregion
    #region AddressSeparator : Char
    /// <summary>
    /// The same stored pair as on StorageLocation, kept separately for each unit.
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
    public StorageUnit() {
      try {
        Initialize(typeof(StorageUnit));
      }
      catch (Exception exception) {
        InitializationError(typeof(StorageUnit), exception);
        throw;
      }
    }
    [DebuggerHidden]
    [Obsolete("Do not use this method. Instead, use its generic version. Annotate your code with #pragma to suppress this warning.")]
    protected StorageUnit(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }
    [DebuggerHidden]
    [Session.RegisterDeserializerMethodAttribute]
    private static StorageUnit Create_StorageUnit_Instance_For_Json_Deserialization(SerializationInfo info, StreamingContext context)
    {
      return new StorageUnit(info, context);
    }
    [DebuggerHidden]
    protected StorageUnit(Session session, EntityState data)
      : base(session, data)
    {
    }
    [DebuggerHidden]
    [Session.RegisterDeserializerMethodAttribute]
    private static StorageUnit Create_StorageUnit_Instance_With_EntityState(Session session, EntityState data)
    {
      return new StorageUnit(session, data);
    }
  }
}
