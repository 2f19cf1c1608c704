/*
 * Forms the abstract base for structural units. It stores a name, a description, a schedule and
 * downtime autoclassification settings. For each of four reason kinds (downtime, overtime,
 * operation run suspend and underproduction) it also keeps a flag that defaults to true and a set
 * of available reasons. The parent, the children and the IsChildOf test are abstract, so each
 * subclass defines how units nest. Both constructors, with or without a session, run
 * Initialize(typeof(StructuralUnit)) and pass failures to InitializationError before rethrowing.
 */
using System;
using System.Runtime.Serialization;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using Lanlafen.Core;
using Lanlafen.Orm;
using Lanlafen.Orm.Model;
using Lanlafen.Orm.Configuration;
using Lanlafen.Orm.Weaving;
using Lanlafen.Orm.Validation;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX {
  [EntityType, SuppressMessage("ReSharper", "ClassNeverInstantiated.Global")]
  public abstract class StructuralUnit : DORSANEXDomainObject, IStructuralUnit
  {
    #region Properties
    #region Name : string
    /// <summary>
    /// Name must be neither null nor empty and is recorded as a history field, the same rules
    /// StorageHierarchyItem applies to its Name.
    /// </summary>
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

    #region Schedule
    /// <summary>
    /// Deleting the unit leaves its schedule; deleting the schedule only clears this link.
    /// </summary>
    [Field]
    [Association(OnOwnerRemove = OnRemoveAction.Cascade, OnTargetRemove = OnRemoveAction.Clear)]
    public Schedule Schedule
    {
      // nameof keeps the stored field key equal to the property name across renames, unlike the
      // string literals used by the storage classes.
      get { return GetFieldValue<Schedule>(nameof(Schedule)); }
      set { SetFieldValue(nameof(Schedule), value); }
    }
    #endregion

    #region UseParentDowntimeReasons
    /// <summary>
    /// Each UseParent flag starts as true through DefaultValue. This class only stores the flag;
    /// nothing here reads it when the matching Available set is returned.
    /// </summary>
    [Field(DefaultValue = true)]
    public bool UseParentDowntimeReasons 
    {
      get
      {
        return GetFieldValue<bool>(nameof(UseParentDowntimeReasons));
      }
      set
      {
        SetFieldValue(nameof(UseParentDowntimeReasons), value);
      }
    }
    #endregion

    #region UseParentOvertimeReasons
    [Field(DefaultValue = true)]
    public bool UseParentOvertimeReasons
    {
      get
      {
        return GetFieldValue<bool>(nameof(UseParentOvertimeReasons));
      }
      set
      {
        SetFieldValue(nameof(UseParentOvertimeReasons), value);
      }
    }
    #endregion

    #region UseParentOperationRunSuspendReasons
    [Field(DefaultValue = true)]
    public bool UseParentOperationRunSuspendReasons
    {
      get
      {
        return GetFieldValue<bool>(nameof(UseParentOperationRunSuspendReasons));
      }
      set
      {
        SetFieldValue(nameof(UseParentOperationRunSuspendReasons), value);
      }
    }
    #endregion

    #region UseParentUnderproductionReasons
    [Field(DefaultValue = true)]
    public bool UseParentUnderproductionReasons
    {
      get
      {
        return GetFieldValue<bool>(nameof(UseParentUnderproductionReasons));
      }
      set
      {
        SetFieldValue(nameof(UseParentUnderproductionReasons), value);
      }
    }
    #endregion

    #region AvailableDowntimeReasons
    /// <summary>
    /// The private setter means callers change the set's members, not the set instance. The
    /// association declares Clear for when a referenced reason is removed.
    /// </summary>
    [Field]
    [Association(OnTargetRemove = OnRemoveAction.Clear)]
    public DORSANEXEntitySet<ReferenceBookReasonsOfDowntime> AvailableDowntimeReasons
    {
      get { return GetFieldValue<DORSANEXEntitySet<ReferenceBookReasonsOfDowntime>>(nameof(AvailableDowntimeReasons)); }
      private set { SetFieldValue(nameof(AvailableDowntimeReasons), value); }
    }
    #endregion

    #region AvailableOvertimeReasons
    [Field]
    [Association(OnTargetRemove = OnRemoveAction.Clear)]
    public DORSANEXEntitySet<ReferenceBookReasonsOfOvertime> AvailableOvertimeReasons
    {
      get { return GetFieldValue<DORSANEXEntitySet<ReferenceBookReasonsOfOvertime>>(nameof(AvailableOvertimeReasons)); }
      private set { SetFieldValue(nameof(AvailableOvertimeReasons), value); }
    }
    #endregion

    #region AvailableOperationRunSuspendReasons
    [Field]
    [Association(OnTargetRemove = OnRemoveAction.Clear)]
    public DORSANEXEntitySet<OperationRunSuspendReason> AvailableOperationRunSuspendReasons
    {
      get { return GetFieldValue<DORSANEXEntitySet<OperationRunSuspendReason>>(nameof(AvailableOperationRunSuspendReasons)); }
      private set { SetFieldValue(nameof(AvailableOperationRunSuspendReasons), value); }
    }
    #endregion

    #region AvailableUnderproductionReasons
    [Field]
    [Association(OnTargetRemove = OnRemoveAction.Clear)]
    public DORSANEXEntitySet<UnderproductionReason> AvailableUnderproductionReasons
    {
      get { return GetFieldValue<DORSANEXEntitySet<UnderproductionReason>>(nameof(AvailableUnderproductionReasons)); }
      private set { SetFieldValue(nameof(AvailableUnderproductionReasons), value); }
    }
    #endregion

    #region DowntimeAutoclassificationSettings
    /// <summary>
    /// Deleting the unit leaves its settings; deleting the settings only clears this link.
    /// </summary>
    [Field]
    [Association(OnTargetRemove = OnRemoveAction.Clear, OnOwnerRemove = OnRemoveAction.Cascade)]
    public DowntimeAutoclassificationSettings DowntimeAutoclassificationSettings
    {
      get { return GetFieldValue<DowntimeAutoclassificationSettings>(nameof(DowntimeAutoclassificationSettings)); }
      set { SetFieldValue(nameof(DowntimeAutoclassificationSettings), value); }
    }
    #endregion
    #endregion

    /// <summary>
    /// Subclasses decide how units nest. IsChildOf is abstract too, so whether it checks a direct
    /// parent or any ancestor depends on the override.
    /// </summary>
    public abstract IStructuralUnit ParentUnit { get; }
    public abstract IEnumerable<IStructuralUnit> ChildUnits { get; }
    public abstract bool IsChildOf(IStructuralUnit unit);

    /// <summary>
    /// Passes the session to the base and then initializes. InitializationError is told which type
    /// failed, and the exception is then rethrown unchanged.
    /// </summary>
    [DebuggerHidden]
    protected StructuralUnit(Session session) : base(session)
    {      
      try 
      {
        Initialize(typeof(StructuralUnit));
      }
      catch (Exception exception) 
      {
        InitializationError(typeof(StructuralUnit), exception);
        throw;
      }
    }

    /// <summary>
    /// Same initialization as the session constructor but without a session, so the base
    /// parameterless constructor runs first.
    /// </summary>
    [DebuggerHidden]
    protected StructuralUnit()
    {
      try 
      {
        Initialize(typeof(StructuralUnit));
      }
      catch (Exception exception) 
      {
        InitializationError(typeof(StructuralUnit), exception);
        throw;
      }
    }

    //Auto-generated code for entity deserialization
    /// <summary>
    /// A constructor for deserialization.
    /// </summary>
    /// <param name="info">A <see cref = "SerializationInfo"/> container.</param>
    /// <param name="context">A <see cref = "StreamingContext"/> container.</param>
    [DebuggerHidden]
    [Obsolete("Do not use this method. Instead, use its generic version. Annotate your code with #pragma to suppress this warning.")]
    protected StructuralUnit(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }
    /// <summary>
    /// Only chains to the base. Because the class is abstract, only a subclass constructor can call
    /// this.
    /// </summary>
    [DebuggerHidden]
    protected StructuralUnit(Session session, EntityState data)
      : base(session, data)
    {
    }
  }
}
