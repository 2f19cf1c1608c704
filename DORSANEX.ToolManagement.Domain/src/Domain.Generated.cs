/*
 * Declares six persistent entity classes for tool management: timestamped edge readings, edge
 * parameter snapshots and tool state tied to a MagazineRecord, plus a tool type catalog made of
 * components that own properties and files. No property has a backing field of its own; each
 * getter and setter passes a string field name to GetFieldValue or SetFieldValue inherited from
 * Lanlafen.Orm.Entity, so values live in the base entity's storage. Every class repeats one shape:
 * a long Id key, an int VersionId marked Version, data fields and three constructors. The public
 * constructor calls Initialize for its own type and rethrows any failure after reporting it.
 */
using System;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Transactions;
using Lanlafen.Orm;
using Lanlafen.Orm.Configuration;
using Lanlafen.Orm.Weaving;
  using Lanlafen.Orm.Providers;
namespace DORSANEX.ToolManagement.Domain
{
  /// <summary>
  /// Holds one timestamped reading for a numbered edge under a MagazineRecord, with PreWarning,
  /// Remaining and Desired values for one MonitoringType. The Index attribute lists MagazineRecord,
  /// EdgeNumber, MonitoringType and then Timestamp with a DESC suffix, so its column order fits a
  /// lookup that narrows by record, edge and type and reads timestamps newest first.
  /// </summary>
  [Serializable]
  [Lanlafen.Orm.HierarchyRoot]
  [Lanlafen.Orm.Index("MagazineRecord", "EdgeNumber", "MonitoringType", "Timestamp:DESC")]
  [Lanlafen.Orm.Weaving.EntityType]
  public class ToolEdgeLife : Lanlafen.Orm.Entity, DORSANEX.Core.Contracts.IIdContainer
  {
    
    #region Fields and properties
              
              
                      /// <summary>
                      /// Id carries both Field and Key, making it the key field of this entity.
                      /// </summary>
                      [Field]
      [Key]
      public long Id {
        // DebuggerStepThrough makes the debugger step over these one-line accessors instead of
        // into them; it has no effect on behaviour at run time.
        [DebuggerStepThrough]
        get { return GetFieldValue<long>("Id"); }
        // The setter never stores its value: it only calls HandleKeySet with the entity name and
        // field name. Each class passes its own class name here, so a copied class must change
        // this literal too.
        private set { PersistenceImplementation.HandleKeySet("ToolEdgeLife", "Id"); }
      }
                      /// <summary>
                      /// VersionId is marked Version as well as Field; its setter is private, so
                      /// code outside this class cannot assign it.
                      /// </summary>
                      [Field, Version]
      public int VersionId {
        [DebuggerStepThrough]
        get { return GetFieldValue<int>("VersionId"); }
        private set { SetFieldValue<int>("VersionId", value); }
      }
              
              
        /// <summary>
        /// The association declares Cascade as its OnTargetRemove action; ToolEdgeParams and
        /// ToolParams declare the same on their MagazineRecord field.
        /// </summary>
        [Field]
        [Association(OnTargetRemove = OnRemoveAction.Cascade)]
      public DORSANEX.ToolManagement.Domain.MagazineRecord MagazineRecord
      {
        [DebuggerStepThrough]
        get { return GetFieldValue<DORSANEX.ToolManagement.Domain.MagazineRecord>("MagazineRecord"); }
        [DebuggerStepThrough]
        set { SetFieldValue("MagazineRecord", value); }
      }
          
              
        /// <summary>
        /// This EdgeNumber is a long, whereas ToolEdgeParams.EdgeNumber is an int, so code that
        /// matches the two by edge must convert between them.
        /// </summary>
        [Field]
    
      public long EdgeNumber
      {
        [DebuggerStepThrough]
        get { return GetFieldValue<long>("EdgeNumber"); }
        [DebuggerStepThrough]
        set { SetFieldValue("EdgeNumber", value); }
      }
          
              
        /// <summary>
        /// DateTimeOffset keeps the offset together with the instant; this is the column the index
        /// above orders descending.
        /// </summary>
        [Field]
    
      public System.DateTimeOffset Timestamp
      {
        [DebuggerStepThrough]
        get { return GetFieldValue<System.DateTimeOffset>("Timestamp"); }
        [DebuggerStepThrough]
        set { SetFieldValue("Timestamp", value); }
      }
          
              
        /// <summary>
        /// MonitoringType is also an index column, so readings for the same record, edge and time
        /// are kept apart by it.
        /// </summary>
        [Field]
    
      public DORSANEX.ToolManagement.Dto.ToolMonitoringType MonitoringType
      {
        [DebuggerStepThrough]
        get { return GetFieldValue<DORSANEX.ToolManagement.Dto.ToolMonitoringType>("MonitoringType"); }
        [DebuggerStepThrough]
        set { SetFieldValue("MonitoringType", value); }
      }
          
              
        /// <summary>
        /// PreWarning, Remaining and Desired are passed to SetFieldValue with no range or sign
        /// checks here, so negative values or NaN are stored as given.
        /// </summary>
        [Field]
    
      public double PreWarning
      {
        [DebuggerStepThrough]
        get { return GetFieldValue<double>("PreWarning"); }
        [DebuggerStepThrough]
        set { SetFieldValue("PreWarning", value); }
      }
          
              
        [Field]
    
      public double Remaining
      {
        [DebuggerStepThrough]
        get { return GetFieldValue<double>("Remaining"); }
        [DebuggerStepThrough]
        set { SetFieldValue("Remaining", value); }
      }
          
              
        [Field]
    
      public double Desired
      {
        [DebuggerStepThrough]
        get { return GetFieldValue<double>("Desired"); }
        [DebuggerStepThrough]
        set { SetFieldValue("Desired", value); }
      }
                          #endregion
    
                  #region Type declaration
                                             #endregion

    #region .ctors
    #region Initializer
    #endregion
    /// <summary>
    /// Binds the new entity to the given session through the base constructor, then runs Initialize
    /// for this exact class.
    /// </summary>
    [DebuggerStepThrough]
    public ToolEdgeLife (Lanlafen.Orm.Session session) : base(session)
    {
      try { Initialize (typeof (ToolEdgeLife)); }
      catch(System.Exception e) {
        // The failure is first reported to InitializationError with the class and exception, then
        // rethrown with a bare throw so the original stack trace is kept; the caller never
        // receives a half-built entity.
        InitializationError(typeof (ToolEdgeLife), e);
        throw;
      }
    }
    #region ISerializable

    // Constructors
    [DebuggerStepThrough]
    protected ToolEdgeLife (SerializationInfo info, StreamingContext context) : base (info, context)
    {
    }

    #endregion

                /// <summary>
                /// Unlike the public constructor, this one calls neither Initialize nor
                /// InitializationError; it only forwards the session and state to the base.
                /// </summary>
                protected ToolEdgeLife (Lanlafen.Orm.Session session, Lanlafen.Orm.EntityState state) : base(session, state)
    {
    }
                #endregion
  }

  /// <summary>
  /// Stores a timestamped parameter snapshot for one edge under a MagazineRecord. Its index has the
  /// same columns as ToolEdgeLife's minus MonitoringType, again ending in Timestamp descending.
  /// </summary>
  [Serializable]
  [Lanlafen.Orm.HierarchyRoot]
  [Lanlafen.Orm.Index("MagazineRecord", "EdgeNumber", "Timestamp:DESC")]
  [Lanlafen.Orm.Weaving.EntityType]
  public class ToolEdgeParams : Lanlafen.Orm.Entity, DORSANEX.Core.Contracts.IIdContainer
  {
    
    #region Fields and properties
              
              
                      /// <summary>
                      /// Same key pattern as in ToolEdgeLife; the key setter's literal names
                      /// ToolEdgeParams.
                      /// </summary>
                      [Field]
      [Key]
      public long Id {
        [DebuggerStepThrough]
        get { return GetFieldValue<long>("Id"); }
        private set { PersistenceImplementation.HandleKeySet("ToolEdgeParams", "Id"); }
      }
                      /// <summary>
                      /// Version field with a private setter, as in every class here.
                      /// </summary>
                      [Field, Version]
      public int VersionId {
        [DebuggerStepThrough]
        get { return GetFieldValue<int>("VersionId"); }
        private set { SetFieldValue<int>("VersionId", value); }
      }
              
              
        /// <summary>
        /// Cascade on target removal, matching ToolEdgeLife and ToolParams.
        /// </summary>
        [Field]
        [Association(OnTargetRemove = OnRemoveAction.Cascade)]
      public DORSANEX.ToolManagement.Domain.MagazineRecord MagazineRecord
      {
        [DebuggerStepThrough]
        get { return GetFieldValue<DORSANEX.ToolManagement.Domain.MagazineRecord>("MagazineRecord"); }
        [DebuggerStepThrough]
        set { SetFieldValue("MagazineRecord", value); }
      }
          
              
        /// <summary>
        /// int here, while ToolEdgeLife stores its edge number as a long.
        /// </summary>
        [Field]
    
      public int EdgeNumber
      {
        [DebuggerStepThrough]
        get { return GetFieldValue<int>("EdgeNumber"); }
        [DebuggerStepThrough]
        set { SetFieldValue("EdgeNumber", value); }
      }
          
              
        /// <summary>
        /// EdgeType is a plain long; nothing in this class checks or interprets its value.
        /// </summary>
        [Field]
    
      public long EdgeType
      {
        [DebuggerStepThrough]
        get { return GetFieldValue<long>("EdgeType"); }
        [DebuggerStepThrough]
        set { SetFieldValue("EdgeType", value); }
      }
          
              
        [Field]
    
      public System.DateTimeOffset Timestamp
      {
        [DebuggerStepThrough]
        get { return GetFieldValue<System.DateTimeOffset>("Timestamp"); }
        [DebuggerStepThrough]
        set { SetFieldValue("Timestamp", value); }
      }
          
              
        /// <summary>
        /// No Association attribute is placed on this reference, so unlike MagazineRecord it
        /// declares no removal action.
        /// </summary>
        [Field]
    
      public ToolEdgeParametersPreset ToolEdgeParametersPreset
      {
        [DebuggerStepThrough]
        get { return GetFieldValue<ToolEdgeParametersPreset>("ToolEdgeParametersPreset"); }
        [DebuggerStepThrough]
        set { SetFieldValue("ToolEdgeParametersPreset", value); }
      }
          
              
        /// <summary>
        /// Parameters is stored as one string; this class imposes no format on its contents, and
        /// null is passed through as is.
        /// </summary>
        [Field]
    
      public string Parameters
      {
        [DebuggerStepThrough]
        get { return GetFieldValue<string>("Parameters"); }
        [DebuggerStepThrough]
        set { SetFieldValue("Parameters", value); }
      }
                          #endregion
    
                  #region Type declaration
                                             #endregion

    #region .ctors
    #region Initializer
    #endregion
    /// <summary>
    /// Same construction path as ToolEdgeLife: base binding, Initialize for ToolEdgeParams, and
    /// report then rethrow on failure.
    /// </summary>
    [DebuggerStepThrough]
    public ToolEdgeParams (Lanlafen.Orm.Session session) : base(session)
    {
      try { Initialize (typeof (ToolEdgeParams)); }
      catch(System.Exception e) {
        InitializationError(typeof (ToolEdgeParams), e);
        throw;
      }
    }
    #region ISerializable

    // Constructors
    [DebuggerStepThrough]
    protected ToolEdgeParams (SerializationInfo info, StreamingContext context) : base (info, context)
    {
    }

    #endregion

                /// <summary>
                /// Forwards to the base only, skipping Initialize.
                /// </summary>
                protected ToolEdgeParams (Lanlafen.Orm.Session session, Lanlafen.Orm.EntityState state) : base(session, state)
    {
    }
                #endregion
  }

  /// <summary>
  /// Records a timestamped State for a MagazineRecord. Unlike the two edge classes it declares no
  /// Index attribute.
  /// </summary>
  [Serializable]
  [Lanlafen.Orm.HierarchyRoot]
  [Lanlafen.Orm.Weaving.EntityType]
  public class ToolParams : Lanlafen.Orm.Entity, DORSANEX.Core.Contracts.IIdContainer
  {
    
    #region Fields and properties
              
              
                      [Field]
      [Key]
      public long Id {
        [DebuggerStepThrough]
        get { return GetFieldValue<long>("Id"); }
        // Key setter delegates to HandleKeySet with the literal ToolParams.
        private set { PersistenceImplementation.HandleKeySet("ToolParams", "Id"); }
      }
                      [Field, Version]
      public int VersionId {
        [DebuggerStepThrough]
        get { return GetFieldValue<int>("VersionId"); }
        private set { SetFieldValue<int>("VersionId", value); }
      }
              
              
        /// <summary>
        /// Cascade on target removal, as on the other two MagazineRecord references.
        /// </summary>
        [Field]
        [Association(OnTargetRemove = OnRemoveAction.Cascade)]
      public DORSANEX.ToolManagement.Domain.MagazineRecord MagazineRecord
      {
        [DebuggerStepThrough]
        get { return GetFieldValue<DORSANEX.ToolManagement.Domain.MagazineRecord>("MagazineRecord"); }
        [DebuggerStepThrough]
        set { SetFieldValue("MagazineRecord", value); }
      }
          
              
        [Field]
    
      public System.DateTimeOffset Timestamp
      {
        [DebuggerStepThrough]
        get { return GetFieldValue<System.DateTimeOffset>("Timestamp"); }
        [DebuggerStepThrough]
        set { SetFieldValue("Timestamp", value); }
      }
          
              
        /// <summary>
        /// State is a type from the Dto namespace stored directly as a field value.
        /// </summary>
        [Field]
    
      public DORSANEX.ToolManagement.Dto.ToolState State
      {
        [DebuggerStepThrough]
        get { return GetFieldValue<DORSANEX.ToolManagement.Dto.ToolState>("State"); }
        [DebuggerStepThrough]
        set { SetFieldValue("State", value); }
      }
                          #endregion
    
                  #region Type declaration
                                             #endregion

    #region .ctors
    #region Initializer
    #endregion
    [DebuggerStepThrough]
    public ToolParams (Lanlafen.Orm.Session session) : base(session)
    {
      // Initialize runs for ToolParams; any exception is reported to InitializationError before
      // the bare rethrow.
      try { Initialize (typeof (ToolParams)); }
      catch(System.Exception e) {
        InitializationError(typeof (ToolParams), e);
        throw;
      }
    }
    #region ISerializable

    // Constructors
    [DebuggerStepThrough]
    protected ToolParams (SerializationInfo info, StreamingContext context) : base (info, context)
    {
    }

    #endregion

                protected ToolParams (Lanlafen.Orm.Session session, Lanlafen.Orm.EntityState state) : base(session, state)
    {
    }
                #endregion
  }

  /// <summary>
  /// Describes a tool type: name, description, creation date, kind, an optional file package, a
  /// measuring preset and a set of ToolTypeComponent entries.
  /// </summary>
  [Serializable]
  [Lanlafen.Orm.HierarchyRoot]
  [Lanlafen.Orm.Weaving.EntityType]
  public class ToolType : Lanlafen.Orm.Entity, DORSANEX.Core.Contracts.IIdContainer
  {
    
    #region Fields and properties
              
              
                      [Field]
      [Key]
      public long Id {
        [DebuggerStepThrough]
        get { return GetFieldValue<long>("Id"); }
        // Key setter delegates to HandleKeySet with the literal ToolType.
        private set { PersistenceImplementation.HandleKeySet("ToolType", "Id"); }
      }
                      [Field, Version]
      public int VersionId {
        [DebuggerStepThrough]
        get { return GetFieldValue<int>("VersionId"); }
        private set { SetFieldValue<int>("VersionId", value); }
      }
              
              
        [Field]
    
      public string Name
      {
        [DebuggerStepThrough]
        get { return GetFieldValue<string>("Name"); }
        [DebuggerStepThrough]
        set { SetFieldValue("Name", value); }
      }
          
              
        [Field]
    
      public string Description
      {
        [DebuggerStepThrough]
        get { return GetFieldValue<string>("Description"); }
        [DebuggerStepThrough]
        set { SetFieldValue("Description", value); }
      }
          
              
        /// <summary>
        /// CreationDate is an ordinary settable field; nothing in this class fills it in, so
        /// callers must set it.
        /// </summary>
        [Field]
    
      public System.DateTimeOffset CreationDate
      {
        [DebuggerStepThrough]
        get { return GetFieldValue<System.DateTimeOffset>("CreationDate"); }
        [DebuggerStepThrough]
        set { SetFieldValue("CreationDate", value); }
      }
          
              
        [Field]
    
      public DORSANEX.ToolManagement.Dto.ToolTypeKind Kind
      {
        [DebuggerStepThrough]
        get { return GetFieldValue<DORSANEX.ToolManagement.Dto.ToolTypeKind>("Kind"); }
        [DebuggerStepThrough]
        set { SetFieldValue("Kind", value); }
      }
          
                  
        /// <summary>
        /// PairTo names the ToolType property of ToolTypeComponent, so this set and that reference
        /// describe one relationship from both sides. OnOwnerRemove is Cascade and OnTargetRemove
        /// is Clear.
        /// </summary>
        [Field]
        [Association(PairTo = "ToolType",
          OnOwnerRemove = OnRemoveAction.Cascade,
          OnTargetRemove = OnRemoveAction.Clear)]
      public EntitySet<ToolTypeComponent> Components
      {
        // The getter returns the EntitySet held by the base entity rather than a copy built here.
        [DebuggerStepThrough]
        get { return GetFieldValue<EntitySet<ToolTypeComponent>>("Components"); }
        [DebuggerStepThrough]
        set { SetFieldValue("Components", value); }
      }
          
                  
        /// <summary>
        /// Single FileStorage reference with the same Cascade and Clear actions as Components but
        /// no PairTo, so no back reference is named.
        /// </summary>
        [Field]
        [Association(
OnOwnerRemove = OnRemoveAction.Cascade,
          OnTargetRemove = OnRemoveAction.Clear)]
      public DORSANEX.ToolManagement.Domain.FileStorage GtcPackage
      {
        [DebuggerStepThrough]
        get { return GetFieldValue<DORSANEX.ToolManagement.Domain.FileStorage>("GtcPackage"); }
        [DebuggerStepThrough]
        set { SetFieldValue("GtcPackage", value); }
      }
          
              
        /// <summary>
        /// MeasuringPreset carries no Association attribute and so declares no removal action.
        /// </summary>
        [Field]
    
      public MeasuringPreset MeasuringPreset
      {
        [DebuggerStepThrough]
        get { return GetFieldValue<MeasuringPreset>("MeasuringPreset"); }
        [DebuggerStepThrough]
        set { SetFieldValue("MeasuringPreset", value); }
      }
                          #endregion
    
                  #region Type declaration
                                             #endregion

    #region .ctors
    #region Initializer
    #endregion
    [DebuggerStepThrough]
    public ToolType (Lanlafen.Orm.Session session) : base(session)
    {
      // Initialize runs for ToolType; failures are reported, then rethrown unchanged.
      try { Initialize (typeof (ToolType)); }
      catch(System.Exception e) {
        InitializationError(typeof (ToolType), e);
        throw;
      }
    }
    #region ISerializable

    // Constructors
    [DebuggerStepThrough]
    protected ToolType (SerializationInfo info, StreamingContext context) : base (info, context)
    {
    }

    #endregion

                protected ToolType (Lanlafen.Orm.Session session, Lanlafen.Orm.EntityState state) : base(session, state)
    {
    }
                #endregion
  }

  /// <summary>
  /// One component of a ToolType, with an Order value, text fields, its owning ToolType and two
  /// sets for properties and files.
  /// </summary>
  [Serializable]
  [Lanlafen.Orm.HierarchyRoot]
  [Lanlafen.Orm.Weaving.EntityType]
  public class ToolTypeComponent : Lanlafen.Orm.Entity, DORSANEX.Core.Contracts.IIdContainer
  {
    
    #region Fields and properties
              
              
                      [Field]
      [Key]
      public long Id {
        [DebuggerStepThrough]
        get { return GetFieldValue<long>("Id"); }
        // Key setter delegates to HandleKeySet with the literal ToolTypeComponent.
        private set { PersistenceImplementation.HandleKeySet("ToolTypeComponent", "Id"); }
      }
                      [Field, Version]
      public int VersionId {
        [DebuggerStepThrough]
        get { return GetFieldValue<int>("VersionId"); }
        private set { SetFieldValue<int>("VersionId", value); }
      }
              
              
        /// <summary>
        /// Order is a plain int with no uniqueness or range check here, so two components of one
        /// tool type can share a value and callers must sort by it themselves.
        /// </summary>
        [Field]
    
      public int Order
      {
        [DebuggerStepThrough]
        get { return GetFieldValue<int>("Order"); }
        [DebuggerStepThrough]
        set { SetFieldValue("Order", value); }
      }
          
              
        [Field]
    
      public string DisplayName
      {
        [DebuggerStepThrough]
        get { return GetFieldValue<string>("DisplayName"); }
        [DebuggerStepThrough]
        set { SetFieldValue("DisplayName", value); }
      }
          
              
        [Field]
    
      public string Description
      {
        [DebuggerStepThrough]
        get { return GetFieldValue<string>("Description"); }
        [DebuggerStepThrough]
        set { SetFieldValue("Description", value); }
      }
          
              
        [Field]
    
      public string Code
      {
        [DebuggerStepThrough]
        get { return GetFieldValue<string>("Code"); }
        [DebuggerStepThrough]
        set { SetFieldValue("Code", value); }
      }
          
              
        /// <summary>
        /// This is the reference that ToolType.Components pairs with through PairTo, so setting it
        /// here and adding to that set concern the same link.
        /// </summary>
        [Field]
    
      public DORSANEX.ToolManagement.Domain.ToolType ToolType
      {
        [DebuggerStepThrough]
        get { return GetFieldValue<DORSANEX.ToolManagement.Domain.ToolType>("ToolType"); }
        [DebuggerStepThrough]
        set { SetFieldValue("ToolType", value); }
      }
          
                  
        /// <summary>
        /// Paired with ToolTypeComponentProperty.ToolTypeComponent; OnOwnerRemove is Cascade and
        /// OnTargetRemove is Clear, the same as on ToolType.Components.
        /// </summary>
        [Field]
        [Association(PairTo = "ToolTypeComponent",
          OnOwnerRemove = OnRemoveAction.Cascade,
          OnTargetRemove = OnRemoveAction.Clear)]
      public EntitySet<ToolTypeComponentProperty> Properties
      {
        [DebuggerStepThrough]
        get { return GetFieldValue<EntitySet<ToolTypeComponentProperty>>("Properties"); }
        [DebuggerStepThrough]
        set { SetFieldValue("Properties", value); }
      }
          
                  
        /// <summary>
        /// Paired through the Owner field of TooTypeComponentFile, with the same Cascade and Clear
        /// actions as Properties.
        /// </summary>
        [Field]
        [Association(PairTo = "Owner",
          OnOwnerRemove = OnRemoveAction.Cascade,
          OnTargetRemove = OnRemoveAction.Clear)]
      public EntitySet<DORSANEX.ToolManagement.Domain.TooTypeComponentFile> Files
      {
        [DebuggerStepThrough]
        get { return GetFieldValue<EntitySet<DORSANEX.ToolManagement.Domain.TooTypeComponentFile>>("Files"); }
        [DebuggerStepThrough]
        set { SetFieldValue("Files", value); }
      }
                          #endregion
    
                  #region Type declaration
                                             #endregion

    #region .ctors
    #region Initializer
    #endregion
    [DebuggerStepThrough]
    public ToolTypeComponent (Lanlafen.Orm.Session session) : base(session)
    {
      // Initialize runs for ToolTypeComponent; a failure is reported to InitializationError and
      // rethrown.
      try { Initialize (typeof (ToolTypeComponent)); }
      catch(System.Exception e) {
        InitializationError(typeof (ToolTypeComponent), e);
        throw;
      }
    }
    #region ISerializable

    // Constructors
    [DebuggerStepThrough]
    protected ToolTypeComponent (SerializationInfo info, StreamingContext context) : base (info, context)
    {
    }

    #endregion

                /// <summary>
                /// Forwards the session and state to the base without calling Initialize.
                /// </summary>
                protected ToolTypeComponent (Lanlafen.Orm.Session session, Lanlafen.Orm.EntityState state) : base(session, state)
    {
    }
                #endregion
  }

  /// <summary>
  /// One named property of a ToolTypeComponent, held entirely as strings: BSU, Symbol, Value,
  /// DisplayName and Measure.
  /// </summary>
  [Serializable]
  [Lanlafen.Orm.HierarchyRoot]
  [Lanlafen.Orm.Weaving.EntityType]
  public class ToolTypeComponentProperty : Lanlafen.Orm.Entity, DORSANEX.Core.Contracts.IIdContainer
  {
    
    #region Fields and properties
              
              
                      [Field]
      [Key]
      public long Id {
        [DebuggerStepThrough]
        get { return GetFieldValue<long>("Id"); }
        // Key setter delegates to HandleKeySet with the literal ToolTypeComponentProperty.
        private set { PersistenceImplementation.HandleKeySet("ToolTypeComponentProperty", "Id"); }
      }
                      [Field, Version]
      public int VersionId {
        [DebuggerStepThrough]
        get { return GetFieldValue<int>("VersionId"); }
        private set { SetFieldValue<int>("VersionId", value); }
      }
              
              
        /// <summary>
        /// Back reference that ToolTypeComponent.Properties pairs with through PairTo.
        /// </summary>
        [Field]
    
      public DORSANEX.ToolManagement.Domain.ToolTypeComponent ToolTypeComponent
      {
        [DebuggerStepThrough]
        get { return GetFieldValue<DORSANEX.ToolManagement.Domain.ToolTypeComponent>("ToolTypeComponent"); }
        [DebuggerStepThrough]
        set { SetFieldValue("ToolTypeComponent", value); }
      }
          
              
        [Field]
    
      public string BSU
      {
        [DebuggerStepThrough]
        get { return GetFieldValue<string>("BSU"); }
        [DebuggerStepThrough]
        set { SetFieldValue("BSU", value); }
      }
          
              
        [Field]
    
      public string Symbol
      {
        [DebuggerStepThrough]
        get { return GetFieldValue<string>("Symbol"); }
        [DebuggerStepThrough]
        set { SetFieldValue("Symbol", value); }
      }
          
              
        /// <summary>
        /// Value is kept as text with no parsing or validation here, so any numeric use needs
        /// conversion by the caller.
        /// </summary>
        [Field]
    
      public string Value
      {
        [DebuggerStepThrough]
        get { return GetFieldValue<string>("Value"); }
        [DebuggerStepThrough]
        set { SetFieldValue("Value", value); }
      }
          
              
        [Field]
    
      public string DisplayName
      {
        [DebuggerStepThrough]
        get { return GetFieldValue<string>("DisplayName"); }
        [DebuggerStepThrough]
        set { SetFieldValue("DisplayName", value); }
      }
          
              
        [Field]
    
      public string Measure
      {
        [DebuggerStepThrough]
        get { return GetFieldValue<string>("Measure"); }
        [DebuggerStepThrough]
        set { SetFieldValue("Measure", value); }
      }
                          #endregion
    
                  #region Type declaration
                                             #endregion

    #region .ctors
    #region Initializer
    #endregion
    [DebuggerStepThrough]
    public ToolTypeComponentProperty (Lanlafen.Orm.Session session) : base(session)
    {
      // Initialize runs for ToolTypeComponentProperty; on failure the exception is reported, then
      // rethrown with its stack trace intact.
      try { Initialize (typeof (ToolTypeComponentProperty)); }
      catch(System.Exception e) {
        InitializationError(typeof (ToolTypeComponentProperty), e);
        throw;
      }
    }
    #region ISerializable

    // Constructors
    [DebuggerStepThrough]
    protected ToolTypeComponentProperty (SerializationInfo info, StreamingContext context) : base (info, context)
    {
    }

    #endregion

                /// <summary>
                /// Forwards to the base only, like the state constructor in every other class here.
                /// </summary>
                protected ToolTypeComponentProperty (Lanlafen.Orm.Session session, Lanlafen.Orm.EntityState state) : base(session, state)
    {
    }
                #endregion
  }
}
