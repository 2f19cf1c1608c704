/*
 * Represents the top level of the storage tree. A zone is bound to a required DORSANEXDepartment
 * and owns a set of storage units paired to StorageUnit.StorageZone. It adds no address separator
 * or full address, keeping only the inherited name, description and address. Construction runs the
 * base Initialize and then this class's. Two protected constructors with registered private static
 * factories rebuild zones from serialization info or from session state.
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
  public class StorageZone : StorageHierarchyItem
  {
    #region Properties
    #region Department : DORSANEXDepartment
        /// <summary>
        /// Department cannot be null, so a zone needs a department for this constraint to pass.
        /// </summary>
        [Field, NotNullConstraint]
    public DORSANEXDepartment Department
    {
      get { return GetFieldValue<DORSANEXDepartment>("Department"); }
      set { SetFieldValue("Department", value); }
    }
    #endregion
    #region StorageUnits : EntitySet<StorageUnit>
    /// <summary>
    /// The private setter stops outside code from replacing the set itself; units join a zone
    /// through their own StorageZone field. The declared actions are Cascade on zone removal and
    /// Clear on unit removal.
    /// </summary>
    [Field, Association(PairTo = "StorageZone", OnOwnerRemove = OnRemoveAction.Cascade, OnTargetRemove = OnRemoveAction.Clear)]
    public EntitySet<StorageUnit> StorageUnits
    {
      get { return GetFieldValue<EntitySet<StorageUnit>>("StorageUnits"); }
      private set { SetFieldValue("StorageUnits", value); }
    }
    #endregion
    #endregion

    //Auto-generated code for entity deserialization
    [DebuggerHidden]
    public StorageZone() {
      try {
        Initialize(typeof(StorageZone));
      }
      catch (Exception exception) {
        InitializationError(typeof(StorageZone), exception);
        throw;
      }
    }
    [DebuggerHidden]
    [Obsolete("Do not use this method. Instead, use its generic version. Annotate your code with #pragma to suppress this warning.")]
    protected StorageZone(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }
    [DebuggerHidden]
    [Session.RegisterDeserializerMethodAttribute]
    private static StorageZone Create_StorageZone_Instance_For_Json_Deserialization(SerializationInfo info, StreamingContext context)
    {
      return new StorageZone(info, context);
    }
    [DebuggerHidden]
    protected StorageZone(Session session, EntityState data)
      : base(session, data)
    {
    }
    [DebuggerHidden]
    [Session.RegisterDeserializerMethodAttribute]
    private static StorageZone Create_StorageZone_Instance_With_EntityState(Session session, EntityState data)
    {
      return new StorageZone(session, data);
    }
  }
}
