/*
 * Defines ORM entities for shift breaks, servers, per-owner setting event storages with named
 * value storages, an abstract unit that owns storages, devices and indicators, and abstract rule
 * entities. Each property reads and writes through GetFieldValue or SetFieldValue, keyed by a
 * string equal to the property's own name. Field-setting constructors assign their values inside a
 * try and then call Initialize with their own type; any exception is passed to InitializationError
 * with that same type and then rethrown. Constructors that take SerializationInfo, or Session plus
 * EntityState, only pass through to the base for materialization. SettingEventStorage.Update
 * reconciles its value storages against a model or an XML description.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using System;
    using System.Runtime.Serialization;
    using System.Collections.Generic;
    using System.Linq;
    using Lanlafen.Orm;
    using Lanlafen.Orm.Weaving;
    using Lanlafen.Core;
    using Lanlafen.Orm.Validation;

/// <summary>
/// Represents a persistent domain object.
/// </summary>
[HierarchyRoot()]
[EntityType]
public class ScheduleShiftBreak : DORSANEXDomainObject
{
    /// <summary>
    /// Gets or sets the related schedule shift.
    /// </summary>
    [Field(Nullable=false)]
    public ScheduleShift ScheduleShift
    {
        get
        {
            // The key string must match the property name exactly, because it is the only link
            // between this accessor and its stored field; every accessor in this file follows this
            // pattern.
            return this.GetFieldValue<ScheduleShift>("ScheduleShift");
        }
        set
        {
            this.SetFieldValue<ScheduleShift>("ScheduleShift", value);
        }
    }
    
    /// <summary>
    /// Gets or sets the break name.
    /// </summary>
    [Field]
    public ShiftBreakName ShiftBreakName
    {
        get
        {
            return this.GetFieldValue<ShiftBreakName>("ShiftBreakName");
        }
        set
        {
            this.SetFieldValue<ShiftBreakName>("ShiftBreakName", value);
        }
    }
    
    /// <summary>
    /// Gets or sets the start of the break.
    /// </summary>
    [Field(Indexed=true)]
    public System.DateTimeOffset Start
    {
        // Start is indexed, so queries that filter or order breaks by start time can use the
        // index. End has no index, and nothing here checks that End falls after Start.
        get
        {
            return this.GetFieldValue<System.DateTimeOffset>("Start");
        }
        set
        {
            this.SetFieldValue<System.DateTimeOffset>("Start", value);
        }
    }
    
    /// <summary>
    /// Gets or sets the end of the break.
    /// </summary>
    [Field()]
    public System.DateTimeOffset End
    {
        get
        {
            return this.GetFieldValue<System.DateTimeOffset>("End");
        }
        set
        {
            this.SetFieldValue<System.DateTimeOffset>("End", value);
        }
    }
    
    /// <summary>
    /// Initializes a new instance of this class.
    /// </summary>
    /// <param name="session">The session.</param><param name="scheduleShift">The related schedule shift.</param>
    public ScheduleShiftBreak(Lanlafen.Orm.Session session, ScheduleShift scheduleShift)
        : 
            base(session)
    {
        try
        {
            // The shift is assigned inside the try, so a failure while setting it is reported
            // through InitializationError in the same way as a failure in Initialize.
            this.ScheduleShift = scheduleShift;
            Initialize(typeof(ScheduleShiftBreak));
        }
        catch (Exception initializationException)
        {
            // InitializationError receives the same type that was passed to Initialize. The bare
            // throw then rethrows the original exception and keeps its stack trace.
            this.InitializationError(typeof(ScheduleShiftBreak), initializationException);
            throw;
        }
    }
    
    /// <summary>
    /// Initializes a new instance of this class for materialization.
    /// </summary>
    /// <param name="info">The <see cref="SerializationInfo"/> with data for materialization.</param><param name="context">The streaming context.</param>
    protected ScheduleShiftBreak(SerializationInfo info, StreamingContext context)
        : 
            base(info, context)
    {
    }
    
    /// <summary>
    /// Initializes a new instance of this class for materialization.
    /// </summary>
    /// <param name="session">The session.</param><param name="state">Additional data required by constructor.</param>
    protected ScheduleShiftBreak(Session session, EntityState state)
        : 
            base(session, state)
    {
    }
}
/// <summary>
/// The unique index on Name allows no two servers with the same name, and NotNullOrEmptyConstraint
/// rejects a null or empty name. HostName and Port have no constraint.
/// </summary>
[HierarchyRoot(), Index(nameof(Server.Name),Unique=true)]
[EntityType]
public class Server : DORSANEXDomainObject
{
    /// <summary>
    /// Gets or sets the name of a server.
    /// </summary>
    [Field(), NotNullOrEmptyConstraint()]
    public string Name
    {
        get
        {
            return this.GetFieldValue<string>("Name");
        }
        set
        {
            this.SetFieldValue<string>("Name", value);
        }
    }
    
    /// <summary>
    /// Gets or sets the hostname of a server.
    /// </summary>
    [Field()]
    public string HostName
    {
        get
        {
            return this.GetFieldValue<string>("HostName");
        }
        set
        {
            this.SetFieldValue<string>("HostName", value);
        }
    }
    
    /// <summary>
    /// Gets or sets the port of a server.
    /// </summary>
    [Field()]
    public Nullable<uint> Port
    {
        get
        {
            // A null Port means that no port is stored. Because the type is uint, a stored port is
            // never negative.
            return this.GetFieldValue<Nullable<uint>>("Port");
        }
        set
        {
            this.SetFieldValue<Nullable<uint>>("Port", value);
        }
    }
    
    /// <summary>
    /// Initializes a new instance of this class.
    /// </summary>
    /// <param name="name">The name of a server.</param><param name="hostName">The hostname of a server.</param><param name="port">The port of a server.</param>
    public Server(string name, string hostName, Nullable<uint> port)
    {
        // Unlike Server(Session), this constructor passes no session to the base. The three fields
        // are set in order before Initialize, and a failure in any of them goes through
        // InitializationError.
        try
        {
            this.Name = name;
            this.HostName = hostName;
            this.Port = port;
            Initialize(typeof(Server));
        }
        catch (Exception initializationException)
        {
            this.InitializationError(typeof(Server), initializationException);
            throw;
        }
    }
    
    /// <summary>
    /// Initializes a new instance of this class.
    /// </summary>
    /// <param name="session">The session.</param>
    public Server(Lanlafen.Orm.Session session)
        : 
            base(session)
    {
        try
        {
            // Name is not assigned on this path, so it must be set later before the entity can
            // meet its not-null-or-empty constraint.
            Initialize(typeof(Server));
        }
        catch (Exception initializationException)
        {
            this.InitializationError(typeof(Server), initializationException);
            throw;
        }
    }
    
    /// <summary>
    /// Initializes a new instance of this class for materialization.
    /// </summary>
    /// <param name="info">The <see cref="SerializationInfo"/> with data for materialization.</param><param name="context">The streaming context.</param>
    protected Server(SerializationInfo info, StreamingContext context)
        : 
            base(info, context)
    {
    }
    
    /// <summary>
    /// Initializes a new instance of this class for materialization.
    /// </summary>
    /// <param name="session">The session.</param><param name="state">Additional data required by constructor.</param>
    protected Server(Session session, EntityState state)
        : 
            base(session, state)
    {
    }
}
/// <summary>
/// The unique index on DriverStateIdentifier plus Owner allows at most one storage for each
/// driver-state identifier under a given owner; a second storage with the same pair conflicts with
/// that index.
/// </summary>
[HierarchyRoot]
[Index(nameof(SettingEventStorage.DriverStateIdentifier), nameof(SettingEventStorage.Owner), Unique = true)]
[Lanlafen.Orm.Weaving.EntityType]
public class SettingEventStorage : Aldelin.Host.DORSANEX.DORSANEXDomainObject {
    /// <summary>
    /// Owner is typed as the ISettingEventStorageBase interface, has a not-null constraint and a
    /// private setter, so only the constructor sets it.
    /// </summary>
    [Lanlafen.Orm.FieldAttribute]
    [Lanlafen.Orm.Validation.NotNullConstraint()]
    public Aldelin.Host.DORSANEX.ISettingEventStorageBase Owner {
        get {
            return this.GetFieldValue<Aldelin.Host.DORSANEX.ISettingEventStorageBase>("Owner");
        }
        private set {
            this.SetFieldValue<Aldelin.Host.DORSANEX.ISettingEventStorageBase>("Owner", value);
        }
    }
    
    [Lanlafen.Orm.FieldAttribute]
    public System.Guid DriverStateIdentifier {
        get {
            return this.GetFieldValue<System.Guid>("DriverStateIdentifier");
        }
        private set {
            this.SetFieldValue<System.Guid>("DriverStateIdentifier", value);
        }
    }
    
    [Lanlafen.Orm.FieldAttribute]
    public string EntityName {
        get {
            return this.GetFieldValue<string>("EntityName");
        }
        set {
            this.SetFieldValue<string>("EntityName", value);
        }
    }
    
    [Lanlafen.Orm.FieldAttribute]
    public bool IsActive {
        get {
            return this.GetFieldValue<bool>("IsActive");
        }
        set {
            this.SetFieldValue<bool>("IsActive", value);
        }
    }
    
    /// <summary>
    /// This set is declared as the pair of SettingsValueStorage.SettingEventStorage. Both Update
    /// methods create entries only by constructing them with this storage and never add to the set
    /// directly.
    /// </summary>
    [Lanlafen.Orm.FieldAttribute]
    [Lanlafen.Orm.AssociationAttribute(PairTo="SettingEventStorage", OnOwnerRemove=Lanlafen.Orm.OnRemoveAction.Clear, OnTargetRemove=Lanlafen.Orm.OnRemoveAction.Cascade)]
    public Lanlafen.Orm.EntitySet<Aldelin.Host.DORSANEX.SettingsValueStorage> SettingsValueStorages {
        get {
            return this.GetFieldValue<Lanlafen.Orm.EntitySet<Aldelin.Host.DORSANEX.SettingsValueStorage>>("SettingsValueStorages");
        }
        private set {
            this.SetFieldValue<Lanlafen.Orm.EntitySet<Aldelin.Host.DORSANEX.SettingsValueStorage>>("SettingsValueStorages", value);
        }
    }
    
    /// <summary>
    /// Applies a model: it copies EntityName and IsActive, then for each model entry either updates
    /// a stored value storage or creates a new one. Unlike the XML overload, this method does not
    /// remove stored value storages that are absent from the model.
    /// </summary>
    public void Update(Aldelin.Host.DORSANEX.SettingEventStorageModel settingEventStorageModel) {
        this.EntityName = settingEventStorageModel.EntityName;
        this.IsActive = settingEventStorageModel.IsActive;
        foreach (var item in settingEventStorageModel.SettingsValueStorages) {
            // An Id of 0 marks an entry with no stored counterpart. For example, an item with Id
            // 42 reloads entity 42 and changes only its EntityFieldName, while an item with Id 0
            // becomes a new SettingsValueStorage under this storage.
            if (item.Id != 0) {
                var entity = Lanlafen.Orm.Query.Single<Aldelin.Host.DORSANEX.SettingsValueStorage>(item.Id);
                // Only EntityFieldName is applied; the item's ValueName is ignored for an existing
                // entity.
                entity.Update(item.EntityFieldName);
            }
            else {
                // The new object is not kept in a variable; this storage is passed to its
                // constructor as owner.
                new Aldelin.Host.DORSANEX.SettingsValueStorage(this, item.ValueName, item.EntityFieldName);
            }
        }
    }
    
    /// <summary>
    /// Reconciles value storages by ValueName. Stored entries whose name is missing from the XML
    /// are removed, matching entries take the XML EntityFieldName, and names found only in the XML
    /// become new entries. For example, stored A and B against XML B and C gives: A removed, B
    /// updated from the XML B, C created.
    /// </summary>
    public void Update(Aldelin.Host.DORSANEX.XmlSettingEventStorage xmlSettingEventStorage) {
        this.EntityName = xmlSettingEventStorage.EntityName;
        this.IsActive = xmlSettingEventStorage.IsActive;
        var newValueStorages = new List<Aldelin.Host.DORSANEX.XmlSettingsValueStorage>();   //Новые SettingsValueStorage
        var deleteValueStorages = new List<Aldelin.Host.DORSANEX.SettingsValueStorage>();   //Удалённые SettingsValueStorage
        var updateValueStorages = new Dictionary<Aldelin.Host.DORSANEX.SettingsValueStorage, Aldelin.Host.DORSANEX.XmlSettingsValueStorage>();   //SettingsValueStorage, требующий обновления лишь в поле сущности, поскольку остальные свойства активных полей не могут поменяться
        // When the XML carries no value-storage list, all three collections stay empty, so nothing
        // is removed, updated or created. Remove and SaveChanges below still run.
        if (xmlSettingEventStorage.SettingsValueStorages != null) {
            //Проходом по сущностям получаем SettingsValueStorage на удаление (старые) и обновление (совпали ValueName)
            foreach (var item in this.SettingsValueStorages) {
                // SingleOrDefault throws InvalidOperationException if the XML lists the same
                // ValueName twice. This ends the update before anything has been removed.
                var matchItem = xmlSettingEventStorage.SettingsValueStorages.SingleOrDefault(svs => svs.ValueName == item.ValueName);
                if (matchItem != null) {
                    // Each key is a distinct entity from the set, so Add never meets a duplicate
                    // key here.
                    updateValueStorages.Add(item, matchItem);
                } 
                else {
                    deleteValueStorages.Add(item);
                }
            }

            //Проходом по XML получаем только новые SettingsValueStorage
            foreach (var item in xmlSettingEventStorage.SettingsValueStorages) {
                // This scan runs before any removal, so the set still holds the entries queued for
                // deletion; by construction none of them matches an XML name. Every XML item scans
                // the whole set, so the two loops together cost time proportional to the product
                // of the two counts.
                if (this.SettingsValueStorages.SingleOrDefault(svs => svs.ValueName == item.ValueName) == null) {
                    newValueStorages.Add(item);
                }
            }
        }

        //Сначала удаляем старые возможные совпадения (конфликт UK)
        Lanlafen.Orm.Session.Current.Remove(deleteValueStorages);
        // Remove and SaveChanges use Session.Current, so an active session is required.
        // SaveChanges writes the removals, and anything else pending in that session, before the
        // updates and creations below.
        Lanlafen.Orm.Session.Current.SaveChanges();
        foreach (var keyValue in updateValueStorages) {
            // The updates and new entries made after this point are not saved by this method; they
            // remain pending in the session.
            keyValue.Key.Update(keyValue.Value.EntityFieldName);
        }

        foreach (var svs in newValueStorages) {
            // As in the model overload, only the constructor call connects the new entry to this
            // storage.
            new Aldelin.Host.DORSANEX.SettingsValueStorage(this, svs.ValueName, svs.EntityFieldName);
        }
    }
    
    public SettingEventStorage(long ownerId, System.Guid driverStateIdentifier, string entityName, bool isActive) {
        try {
            // The owner is loaded by id through the ISettingEventStorageBase interface, so the id
            // can belong to any entity that implements it. The lookup sits inside the try, so a
            // failed lookup is also reported through InitializationError.
            this.Owner = Lanlafen.Orm.Query.Single<Aldelin.Host.DORSANEX.ISettingEventStorageBase>(ownerId);
            this.DriverStateIdentifier = driverStateIdentifier;
            this.EntityName = entityName;
            this.IsActive = isActive;
            this.Initialize(typeof(Aldelin.Host.DORSANEX.SettingEventStorage));
        }
        catch (System.Exception triggeringException) {
            this.InitializationError(typeof(Aldelin.Host.DORSANEX.SettingEventStorage), triggeringException);
            throw;
        }
    }
    
    protected SettingEventStorage(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        : 
            base(info, context) {
    }
    
    protected SettingEventStorage(Lanlafen.Orm.Session session, Lanlafen.Orm.EntityState state)
        : 
            base(session, state) {
    }
}
/// <summary>
/// An abstract unit that owns a Server, a root device, setting event storages and indicators. The
/// helper methods below treat Equipment and EquipmentModule as its known kinds.
/// </summary>
[Lanlafen.Orm.Weaving.EntityType]
public abstract class SettingEventStorageBase : Aldelin.Host.DORSANEX.StructuralUnit, Aldelin.Host.DORSANEX.ISettingEventStorageBase {
    public System.Guid DriverIdentifier {
        get {
            return this.GetFieldValue<System.Guid>("DriverIdentifier");
        }
        set {
            this.SetFieldValue<System.Guid>("DriverIdentifier", value);
        }
    }
    
    public string DriverName {
        get {
            return this.GetFieldValue<string>("DriverName");
        }
        set {
            this.SetFieldValue<string>("DriverName", value);
        }
    }
    
    /// <summary>
    /// Removing the Server removes the unit; removing the unit leaves its Server.
    /// </summary>
    [Lanlafen.Orm.AssociationAttribute(OnOwnerRemove=Lanlafen.Orm.OnRemoveAction.Cascade, OnTargetRemove=Lanlafen.Orm.OnRemoveAction.Cascade)]
    public Aldelin.Host.DORSANEX.Server Server {
        get {
            return this.GetFieldValue<Aldelin.Host.DORSANEX.Server>("Server");
        }
        set {
            this.SetFieldValue<Aldelin.Host.DORSANEX.Server>("Server", value);
        }
    }
    
    public Aldelin.Host.DORSANEX.Device RootDevice {
        get {
            return this.GetFieldValue<Aldelin.Host.DORSANEX.Device>("RootDevice");
        }
        set {
            this.SetFieldValue<Aldelin.Host.DORSANEX.Device>("RootDevice", value);
        }
    }
    
    public int MainChannel {
        get {
            return this.GetFieldValue<int>("MainChannel");
        }
        set {
            this.SetFieldValue<int>("MainChannel", value);
        }
    }
    
    public Lanlafen.DORSANEX.Contracts.DorsanexDriverType DriverType {
        get {
            return this.GetFieldValue<Lanlafen.DORSANEX.Contracts.DorsanexDriverType>("DriverType");
        }
        set {
            this.SetFieldValue<Lanlafen.DORSANEX.Contracts.DorsanexDriverType>("DriverType", value);
        }
    }
    
    public string DriverModel {
        get {
            return this.GetFieldValue<string>("DriverModel");
        }
        set {
            this.SetFieldValue<string>("DriverModel", value);
        }
    }
    
    /// <summary>
    /// Declared as the pair of SettingEventStorage.Owner. Combined with the unique index on
    /// SettingEventStorage, each DriverStateIdentifier appears at most once among these storages.
    /// </summary>
    [Lanlafen.Orm.AssociationAttribute(PairTo="Owner", OnOwnerRemove=Lanlafen.Orm.OnRemoveAction.Clear, OnTargetRemove=Lanlafen.Orm.OnRemoveAction.Cascade)]
    public Lanlafen.Orm.EntitySet<Aldelin.Host.DORSANEX.SettingEventStorage> SettingEventStorages {
        get {
            return this.GetFieldValue<Lanlafen.Orm.EntitySet<Aldelin.Host.DORSANEX.SettingEventStorage>>("SettingEventStorages");
        }
        private set {
            this.SetFieldValue<Lanlafen.Orm.EntitySet<Aldelin.Host.DORSANEX.SettingEventStorage>>("SettingEventStorages", value);
        }
    }
    
    /// <summary>
    /// Indicators are declared as the pair of an Owner field, with the same remove actions as the
    /// setting event storages.
    /// </summary>
    [Lanlafen.Orm.AssociationAttribute(PairTo="Owner", OnOwnerRemove=Lanlafen.Orm.OnRemoveAction.Clear, OnTargetRemove=Lanlafen.Orm.OnRemoveAction.Cascade)]
    public Lanlafen.Orm.EntitySet<Aldelin.Host.DORSANEX.Indicator> Indicators {
        get {
            return this.GetFieldValue<Lanlafen.Orm.EntitySet<Aldelin.Host.DORSANEX.Indicator>>("Indicators");
        }
        private set {
            this.SetFieldValue<Lanlafen.Orm.EntitySet<Aldelin.Host.DORSANEX.Indicator>>("Indicators", value);
        }
    }
    
    /// <summary>
    /// Resolves the owning equipment. An Equipment returns itself and an EquipmentModule returns
    /// its Equipment property. Any other subtype throws NullReferenceException instead of returning
    /// null, so callers should call it only on those two kinds.
    /// </summary>
    public Equipment GetEquipment() {
        switch (this) {
            case Aldelin.Host.DORSANEX.Equipment equipment: return equipment;
            case Aldelin.Host.DORSANEX.EquipmentModule equipmentModule: return equipmentModule.Equipment;
            default: throw new NullReferenceException();
        }
    }
    
    /// <summary>
    /// Uses the same dispatch as GetEquipment, but an unknown subtype gets an empty string instead
    /// of an exception.
    /// </summary>
    public string GetName() {
        switch (this) {
            case Aldelin.Host.DORSANEX.Equipment equipment: return equipment.Name;
            case Aldelin.Host.DORSANEX.EquipmentModule equipmentModule: return equipmentModule.Name;
            default: return string.Empty;
        }
    }
    
    public Aldelin.Host.DORSANEX.Device GetDevice(Lanlafen.DORSANEX.Contracts.DriverDeviceClass deviceClass, int number) {
        // Finds the device of this unit with the given class and identifier. SingleOrDefault
        // returns null when no device matches and throws when more than one does.
        return Lanlafen.Orm.Query.All<Aldelin.Host.DORSANEX.Device>().Where(x => (x.Owner == ((Aldelin.Host.DORSANEX.SettingEventStorageBase)(this))) && (x.Class == deviceClass) && (x.Identifier == number)).SingleOrDefault();
    }
    
    public IQueryable<Aldelin.Host.DORSANEX.Device> GetDevices(Lanlafen.DORSANEX.Contracts.DriverDeviceClass deviceClass) {
        // Returns a deferred query, so nothing runs until it is enumerated. Callers can add
        // filters or ordering, and these become part of the same query.
        return Lanlafen.Orm.Query.All<Aldelin.Host.DORSANEX.Device>().Where(x => (x.Owner == ((Aldelin.Host.DORSANEX.SettingEventStorageBase)(this))) && (x.Class == deviceClass));
    }
    
    /// <summary>
    /// Server is assigned inside the try before Initialize. Unlike the Session overload, no session
    /// is passed to the base.
    /// </summary>
    protected SettingEventStorageBase(Aldelin.Host.DORSANEX.Server server) {
        try {
            this.Server = server;
            this.Initialize(typeof(Aldelin.Host.DORSANEX.SettingEventStorageBase));
        }
        catch (System.Exception triggeringException) {
            this.InitializationError(typeof(Aldelin.Host.DORSANEX.SettingEventStorageBase), triggeringException);
            throw;
        }
    }
    
    /// <summary>
    /// Server stays unset on this path.
    /// </summary>
    protected SettingEventStorageBase(Lanlafen.Orm.Session session)
        : 
            base(session) {
        try {
            this.Initialize(typeof(Aldelin.Host.DORSANEX.SettingEventStorageBase));
        }
        catch (System.Exception triggeringException) {
            this.InitializationError(typeof(Aldelin.Host.DORSANEX.SettingEventStorageBase), triggeringException);
            throw;
        }
    }
    
    protected SettingEventStorageBase(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        : 
            base(info, context) {
    }
    
    protected SettingEventStorageBase(Lanlafen.Orm.Session session, Lanlafen.Orm.EntityState state)
        : 
            base(session, state) {
    }
}
/// <summary>
/// Each entry maps a ValueName to an EntityFieldName within one SettingEventStorage. The owner and
/// the ValueName have private setters and are fixed at construction, so only EntityFieldName
/// changes afterwards.
/// </summary>
[HierarchyRoot]
[Lanlafen.Orm.Weaving.EntityType]
public class SettingsValueStorage : Aldelin.Host.DORSANEX.DORSANEXDomainObject {
    [Lanlafen.Orm.FieldAttribute]
    [Lanlafen.Orm.Validation.NotNullConstraint()]
    public Aldelin.Host.DORSANEX.SettingEventStorage SettingEventStorage {
        get {
            return this.GetFieldValue<Aldelin.Host.DORSANEX.SettingEventStorage>("SettingEventStorage");
        }
        private set {
            this.SetFieldValue<Aldelin.Host.DORSANEX.SettingEventStorage>("SettingEventStorage", value);
        }
    }
    
    [Lanlafen.Orm.FieldAttribute]
    [Lanlafen.Orm.Validation.NotNullConstraint()]
    public string ValueName {
        get {
            return this.GetFieldValue<string>("ValueName");
        }
        private set {
            this.SetFieldValue<string>("ValueName", value);
        }
    }
    
    [Lanlafen.Orm.FieldAttribute]
    public string EntityFieldName {
        get {
            return this.GetFieldValue<string>("EntityFieldName");
        }
        set {
            this.SetFieldValue<string>("EntityFieldName", value);
        }
    }
    
    /// <summary>
    /// Both SettingEventStorage.Update overloads use this as the only change they make to an
    /// existing entry.
    /// </summary>
    public void Update(string entityFieldName) {
        this.EntityFieldName = entityFieldName;
    }
    
    protected override void OnRemove() {
        base.OnRemove();
    }
    
    public SettingsValueStorage(Aldelin.Host.DORSANEX.SettingEventStorage settingEventStorage, string valueName, string entityFieldName) {
        try {
            // The owner is set first; it is the field that
            // SettingEventStorage.SettingsValueStorages is paired with.
            this.SettingEventStorage = settingEventStorage;
            this.ValueName = valueName;
            this.EntityFieldName = entityFieldName;
            this.Initialize(typeof(Aldelin.Host.DORSANEX.SettingsValueStorage));
        }
        catch (System.Exception triggeringException) {
            this.InitializationError(typeof(Aldelin.Host.DORSANEX.SettingsValueStorage), triggeringException);
            throw;
        }
    }
    
    protected SettingsValueStorage(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        : 
            base(info, context) {
    }
    
    protected SettingsValueStorage(Lanlafen.Orm.Session session, Lanlafen.Orm.EntityState state)
        : 
            base(session, state) {
    }
}
/// <summary>
/// Base entity for rules, contains all common fields.
/// </summary>
[HierarchyRoot]
[Lanlafen.Orm.Weaving.EntityType]
public abstract class RuleBaseEntity : Aldelin.Host.DORSANEX.DORSANEXDomainObject {
    /// <summary>
    /// Signal triggered by this rule.
    /// </summary>
    [Lanlafen.Orm.FieldAttribute(LazyLoad=false)]
    public Aldelin.Host.DORSANEX.SignalTriggerEntity SignalTrigger {
        // LazyLoad=false on this field and on Parent marks them for loading together with the
        // rule, rather than on first access.
        get {
            return this.GetFieldValue<Aldelin.Host.DORSANEX.SignalTriggerEntity>("SignalTrigger");
        }
        private set {
            this.SetFieldValue<Aldelin.Host.DORSANEX.SignalTriggerEntity>("SignalTrigger", value);
        }
    }

    /// <summary>
    /// Parent group for rule.
    /// </summary>
    [Lanlafen.Orm.FieldAttribute(LazyLoad = false)]
    public Aldelin.Host.DORSANEX.RuleGroupEntity Parent
    {
        get
        {
            return this.GetFieldValue<Aldelin.Host.DORSANEX.RuleGroupEntity>("Parent");
        }
        private set
        {
            this.SetFieldValue<Aldelin.Host.DORSANEX.RuleGroupEntity>("Parent", value);
        }
    }

    /// <summary>
    /// Use NOT operator.
    /// </summary>
    [Lanlafen.Orm.FieldAttribute]
    public bool Not {
        get {
            return this.GetFieldValue<bool>("Not");
        }
        // The setter is protected so that subclass constructors such as RuleEntityBase's can copy
        // the NOT flag from their source.
        protected set {
            this.SetFieldValue<bool>("Not", value);
        }
    }
    
    /// <summary>
    /// Base constructors run before derived constructor bodies, so for any rule this Initialize
    /// call with RuleBaseEntity's type has already happened before a subclass sets its own fields.
    /// </summary>
    protected RuleBaseEntity() {
        try {
            this.Initialize(typeof(Aldelin.Host.DORSANEX.RuleBaseEntity));
        }
        catch (System.Exception triggeringException) {
            this.InitializationError(typeof(Aldelin.Host.DORSANEX.RuleBaseEntity), triggeringException);
            throw;
        }
    }
    
    protected RuleBaseEntity(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        : 
            base(info, context) {
    }
    
    protected RuleBaseEntity(Lanlafen.Orm.Session session, Lanlafen.Orm.EntityState state)
        : 
            base(session, state) {
    }
}
/// <summary>
/// An abstract rule that compares a named property, optionally tied to a named device and
/// indicator, against a value stored as text using Operator. All of its own fields have private
/// setters and are set by the DTO constructor.
/// </summary>
[Lanlafen.Orm.Weaving.EntityType]
public abstract class RuleEntityBase : Aldelin.Host.DORSANEX.RuleBaseEntity {
    [Lanlafen.Orm.FieldAttribute]
    public string PropertyName {
        get {
            return this.GetFieldValue<string>("PropertyName");
        }
        private set {
            this.SetFieldValue<string>("PropertyName", value);
        }
    }
    
    [Lanlafen.Orm.FieldAttribute]
    public Aldelin.Host.DORSANEX.RuleOperator Operator {
        get {
            return this.GetFieldValue<Aldelin.Host.DORSANEX.RuleOperator>("Operator");
        }
        private set {
            this.SetFieldValue<Aldelin.Host.DORSANEX.RuleOperator>("Operator", value);
        }
    }
    
    [Lanlafen.Orm.FieldAttribute]
    public string StringValue {
        get {
            return this.GetFieldValue<string>("StringValue");
        }
        private set {
            this.SetFieldValue<string>("StringValue", value);
        }
    }
    
    [Lanlafen.Orm.FieldAttribute]
    public string DeviceName {
        get {
            return this.GetFieldValue<string>("DeviceName");
        }
        private set {
            this.SetFieldValue<string>("DeviceName", value);
        }
    }
    
    [Lanlafen.Orm.FieldAttribute]
    public string IndicatorName {
        get {
            return this.GetFieldValue<string>("IndicatorName");
        }
        private set {
            this.SetFieldValue<string>("IndicatorName", value);
        }
    }
    
    internal RuleEntityBase(Aldelin.Host.DORSANEX.RuleDto ruleDto) {
        try {
            this.Not = ruleDto.Not;
            this.PropertyName = ruleDto.PropertyName;
            // Value is reduced to its ToString text, so its original type is not kept. If Value is
            // null this line throws, and the failure goes through InitializationError.
            this.StringValue = ruleDto.Value.ToString();
            this.DeviceName = ruleDto.DeviceName;
            this.IndicatorName = ruleDto.IndicatorName;
            // The operator is derived from the whole DTO rather than from a single field.
            this.Operator = Aldelin.Host.DORSANEX.SignalEnumExtensions.OperatorToEnum(ruleDto);
            // By this point RuleBaseEntity's constructor has already called Initialize with its
            // own type; this call adds RuleEntityBase's type.
            this.Initialize(typeof(Aldelin.Host.DORSANEX.RuleEntityBase));
        }
        catch (System.Exception triggeringException) {
            // The failure is reported with RuleEntityBase's type, which separates it from a
            // failure in RuleBaseEntity's constructor, since that one reports its own type.
            this.InitializationError(typeof(Aldelin.Host.DORSANEX.RuleEntityBase), triggeringException);
            throw;
        }
    }
    
    /// <summary>
    /// Materialization skips the DTO constructor, so rebuilding a stored rule needs no RuleDto, and
    /// OperatorToEnum is not called.
    /// </summary>
    protected RuleEntityBase(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        : 
            base(info, context) {
    }
    
    protected RuleEntityBase(Lanlafen.Orm.Session session, Lanlafen.Orm.EntityState state)
        : 
            base(session, state) {
    }
}
}
