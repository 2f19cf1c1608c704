/*
 * Converts imported driver settings into configuration objects, giving states, snapshots, driver
 * states and triggers new Guids and rewriting the references between them to match. Calculate runs
 * three steps in a fixed order: it maps states into innerStates, then takes over the driver and
 * renumbers its snapshots (innerSnapshots maps old id to snapshot), then converts driver states,
 * whose conversion reads the state map, Driver.Identifier and the snapshot map built before. The
 * driver, snapshots, dependent arguments and driver-state settings are changed in place, and
 * Driver is the input's own driver object. Driver states are reordered so that one triggered by
 * another state follows that state. Results are read through States, Driver and DriverStates, and
 * ReplaceDriverGuid can restamp the driver id afterwards.
 */
namespace Lanlafen.DORSANEX.Common
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Lanlafen.DORSANEX.Common.Properties;
    using Lanlafen.DORSANEX.Contracts;

    /// <summary>
    /// Helper class for calculate configurations from setting infos.
    /// </summary>
    public class ImportToInfoCalculateProvider
    {
        /// <summary>
        /// Current count of recurisive calls.
        /// </summary>
        private ushort loopCount;

        /// <summary>
        /// Maximum allowed count of recursive calls.
        /// </summary>
        private const ushort MAX_LOOP_COUNT = 65000;

        /// <summary>
        /// Source <see cref="StateSettingsInfo"/> to <see cref="StateConfigurationInfo"/> map.
        /// </summary>
        private Dictionary<StateSettingsInfo, StateConfigurationInfo> innerStates;

        /// <summary>
        /// Original snapshot identifier to <see cref="SnapshotConfigurationBaseInfo"/> map.
        /// </summary>
        private Dictionary<Guid, SnapshotConfigurationBaseInfo> innerSnapshots;

        /// <summary>
        /// Source <see cref="DriverStateSettingsInfo"/> to <see cref="DriverStateConfigurationInfo"/> map.
        /// </summary>
        private Dictionary<DriverStateSettingsInfo, DriverStateConfigurationInfo> innerDriverStates;

        /// <summary>
        /// Map of replaceable guids. For internal using.
        /// </summary>
        private Dictionary<StateSettingsInfo, Guid> replaceGuids;

        /// <summary>
        /// Gets <see cref="StateConfigurationInfo"/> collection.
        /// </summary>
        public StateConfigurationInfo[] States
        {
            get
            {
                // innerStates is null until Calculate runs, so reading States earlier throws; each
                // read builds a new array from the map's values.
                return innerStates.Values.ToArray();
            }
        }

        /// <summary>
        /// Gets a driver configuration object.
        /// </summary>
        public DriverConfigurationInfo Driver { get; set; }

        /// <summary>
        /// Gets a <see cref="DriverStateConfigurationInfo"/> collection.
        /// </summary>
        public DriverStateConfigurationInfo[] DriverStates
        {
            get
            {
                // Like States, this throws before Calculate; the array follows the map's order,
                // which InitializeDriverStateSettingsArray rebuilds in sorted order.
                return innerDriverStates.Values.ToArray();
            }
        }

        /// <summary>
        /// Calculates <see cref="StateConfigurationInfo"/> and <see cref="DriverStateConfigurationInfo"/> objects from <see cref="DriverSettingsInfo"/>.
        /// </summary>
        /// <param name="driverSettingsInfo">Source <see cref="DriverSettingsInfo"/> object.</param>
        /// <exception cref="ArgumentNullException"><paramref name="driverSettingsInfo"/> is null.</exception>
        public void Calculate(DriverSettingsInfo driverSettingsInfo)
        {
            if (driverSettingsInfo == null) {
                throw new ArgumentNullException(nameof(driverSettingsInfo));
            }

            // The order is required: driver-state conversion reads innerStates from this step and
            // Driver and innerSnapshots from the next, and throws if they are missing.
            InitializeStateConfigurationsArray(driverSettingsInfo.States);
            InitializeDriverConfigurationsArray(driverSettingsInfo);
            InitializeDriverStateSettingsArray(driverSettingsInfo.DriverStates);
        }

        /// <summary>
        /// Needs Calculate first, since Driver is null before it. Driver is the input settings' own
        /// object, so the new id lands in the input too; each driver state configuration took the
        /// old Driver.Identifier in Fill and is overwritten here to match.
        /// </summary>
        public void ReplaceDriverGuid(Guid newGuid)
        {
            Driver.Identifier = newGuid;
            innerDriverStates.Values.ToList().ForEach(ds => ds.DriverIdentifier = newGuid);
        }
        #region Internal methods  (process state settings)

        private void InitializeStateConfigurationsArray(StateSettingsInfo[] stateSettingsInfos)
        {
            // Null or empty input still leaves an empty map, so States and later lookups in Fill
            // do not hit a null field.
            if (stateSettingsInfos == null || stateSettingsInfos.Length == 0) {
                innerStates = new();
                return;                
            }
            // ToDictionary throws ArgumentException if the same settings object appears twice, and
            // ArgumentNullException on a null entry. Each state gets a fresh StateIdentifier in
            // Fill, and Items is assigned directly.
            innerStates = stateSettingsInfos.ToDictionary(s => s, s => Get(s));           
        }

        private StateConfigurationInfo Get(StateSettingsInfo stateSettingsInfo)
        {
            if (stateSettingsInfo == null) {
                return null;
            }

            var result = new StateConfigurationInfo();
            Fill(result, stateSettingsInfo);
            return result;
        }

        private void Fill(StateConfigurationInfo info, StateSettingsInfo imp)
        {
            info.StateIdentifier = Guid.NewGuid();
            info.Name = imp.Name;
            info.Items = imp.Items;
         }

        #endregion

        #region Internal methods (process driver configuration settings)

        private void InitializeDriverConfigurationsArray(DriverSettingsInfo driverSettingsInfo)
        {

            // The snapshot map is rebuilt on every Calculate, so ids from an earlier run are not
            // resolved.
            innerSnapshots = new();

            Driver = driverSettingsInfo.Driver;
            // Example: a snapshot with Identifier X gets a new Guid Y and is stored under X, so
            // innerSnapshots[X].Identifier reads Y; any reference still holding X is later
            // rewritten to Y through this map. If two snapshots share X, the later one wins.
            foreach (var snapshot in driverSettingsInfo.Driver.Snapshots) {
                Guid guidOld = snapshot.Identifier;
                Guid newGuid = Guid.NewGuid();
                snapshot.Identifier = newGuid;
                innerSnapshots[guidOld] = snapshot;
            }

            // This pass starts only after every snapshot is renumbered, so an argument pointing at
            // a snapshot later in the list still finds its old id in the map.
            foreach (var snaphot in driverSettingsInfo.Driver.Snapshots) {
                if (snaphot is IHasDependentArgumentsInfo provider 
                    && provider.DependentArguments != null 
                    && provider.DependentArguments.Length > 0) {
                    InitializeDependentArguments(provider);
                }
            }

            // Dependent arguments on the descriptor items of each snapshot are remapped the same
            // way as those on the snapshots themselves.
            foreach (var hasDescriptors in driverSettingsInfo.Driver.Snapshots.OfType<IHasSnapshotItemDescriptorsInfo>()) {
                foreach (var driverStateSetting in hasDescriptors.Items) {
                    if (driverStateSetting is IHasDependentArgumentsInfo snapshotProvider 
                        && snapshotProvider.DependentArguments != null 
                        && snapshotProvider.DependentArguments.Length > 0) {
                        InitializeDependentArguments(snapshotProvider);
                    }
                }
            }
        }

        private void InitializeDependentArguments(IHasDependentArgumentsInfo hasDependentArguments)
        {
            foreach (var dependArg in hasDependentArguments.DependentArguments) {
                if (!dependArg.IsConstant) {
                    // The indexer throws KeyNotFoundException when a non-constant argument names
                    // an id that no snapshot in Driver.Snapshots had before renumbering.
                    SnapshotConfigurationBaseInfo snapshot = innerSnapshots[dependArg.SnapshotIdentifier];
                    dependArg.SnapshotIdentifier = snapshot.Identifier;
                }
            }
        }

        #endregion

        #region Internal methods (process driver state configuration settings)

        private void InitializeDriverStateSettingsArray(DriverStateSettingsInfo[] driverStateSettingsInfos)
        {
            if (driverStateSettingsInfos == null || driverStateSettingsInfos.Length == 0) {
                innerDriverStates = new();
                return;
            }

            // ToDictionary throws ArgumentException when two driver states share an identifier.
            // Renumbering the settings in place before conversion lets Fill and the state-trigger
            // Fill read the new ids straight from the settings, including a trigger's DriverState
            // when it is one of these objects.
            var guidMap = driverStateSettingsInfos.ToDictionary(ds => ds.Identifier, ds => Guid.NewGuid());
           
            //заменяем в настройках GUID-ы на новые
            foreach (var driverStateSettingsInfo in driverStateSettingsInfos) {
                driverStateSettingsInfo.Identifier = guidMap[driverStateSettingsInfo.Identifier];
            }

            // Get copies the already renumbered Identifier and needs Driver and innerStates from
            // the earlier steps; it leaves Triggers unset.
            innerDriverStates = driverStateSettingsInfos.ToDictionary(ds => ds, ds => Get(ds));

            // Triggers are converted in this separate pass; driver states with null or empty
            // Triggers get none assigned here.
            foreach (var driverStateSettingsInfo in driverStateSettingsInfos) {
                if (driverStateSettingsInfo.Triggers != null && driverStateSettingsInfo.Triggers.Length > 0) {
                    innerDriverStates[driverStateSettingsInfo].Triggers = driverStateSettingsInfo.Triggers
                        .Select(tr => Get(tr))
                        .ToArray();
                }
            }

            // Selects active driver states that have at least one trigger whose Type is State;
            // only these are reordered.
            var driverStatesWithSnapshotTriggers = innerDriverStates.Keys
                .Where(ds => ds.Triggers != null && ds.Triggers.Length > 0 && ds.IsActive)
                .Where(ds => ds.Triggers.Select(tr => tr.Type).Contains(StateTriggerType.State))
                .ToArray();
            
            // The rest, meaning states with no triggers, inactive states and states with only
            // snapshot or timer triggers, form the starting sorted set in their original order.
            var driverStatesWithoutTriggersOrFiled = innerDriverStates.Keys
                .Except(driverStatesWithSnapshotTriggers)
                .ToArray();

            // Join walks the sorted array as its outer sequence and keeps that order, so the map
            // is refilled in sorted order with the same configuration objects.
            innerDriverStates = SortDriverStates(driverStatesWithoutTriggersOrFiled, driverStatesWithSnapshotTriggers)
                .Join(innerDriverStates,
                    sort => sort,
                    unsort => unsort.Key,
                    (info, settingsInfo) => new KeyValuePair<DriverStateSettingsInfo, DriverStateConfigurationInfo>(info, settingsInfo.Value))
                .ToDictionary(an => an.Key, an => an.Value);
        }

        /// <summary>
        /// Moves into the sorted list every pending state that has a state trigger pointing at a
        /// state already sorted, then recurses on the rest, so each state comes after a state whose
        /// change triggers it. A pass that moves nothing appends the remaining states in their
        /// original order and stops, so states whose state triggers only reach each other, or only
        /// reach states outside the sorted set, are placed last. The call counter throws
        /// InvalidOperationException after 65000 calls. The counter is never reset, so the limit
        /// covers every Calculate call on the same instance.
        /// </summary>
        private DriverStateSettingsInfo[] SortDriverStates(DriverStateSettingsInfo[] sortArray, DriverStateSettingsInfo[] unsortArray)
        {
            // Pre-increment means the 65001st call on this instance is the one that throws.
            if (++loopCount > MAX_LOOP_COUNT) {
                throw new InvalidOperationException(Resources.ExceededMaxRecursiveCalls);
            }
            // ds.Triggers is never null here, since every element of the first unsorted array
            // passed the trigger filter and later calls pass only subsets. A trigger matches when
            // its DriverState is found in sortArray by default equality.
            var temp = unsortArray
                .Where(ds => ds.Triggers.OfType<StateStateTriggerSettingsInfo>().Select(tr => tr.DriverState).Any(dsref => sortArray.Contains(dsref)))
                .ToArray();
            if (temp.Length == 0) {
                // No state can be placed this pass, so the leftovers go after the sorted ones;
                // Union also drops duplicates.
                return sortArray.Union(unsortArray).ToArray();
            }
            // Example: A has no triggers, B has a state trigger on A, C has one on B. First call:
            // sort [A], unsort [B, C], temp [B], giving sort [A, B] and unsort [C]. Second call:
            // temp [C], giving sort [A, B, C] and unsort empty, so it returns after two calls.
            unsortArray = unsortArray.Except(temp).ToArray();
            sortArray = sortArray.Union(temp).ToArray();
            if (!unsortArray.Any()) {
                return sortArray;
            }
            return SortDriverStates(sortArray, unsortArray);
        }

        private DriverStateConfigurationInfo Get(DriverStateSettingsInfo driverStateSettingsInfo)
        {
            if (driverStateSettingsInfo == null) {
                return null;
            }

            var result = new DriverStateConfigurationInfo();
            Fill(result, driverStateSettingsInfo);
            return result;
        }

        private void Fill(DriverStateConfigurationInfo driverStateConfigurationInfo, DriverStateSettingsInfo driverStateSettingsInfo)
        {
            driverStateConfigurationInfo.Identifier = driverStateSettingsInfo.Identifier;
            driverStateConfigurationInfo.DeviceClass = driverStateSettingsInfo.DeviceClass;
            driverStateConfigurationInfo.DeviceNumber = driverStateSettingsInfo.DeviceNumber;
            driverStateConfigurationInfo.Group = driverStateSettingsInfo.Group;
            // Uses the driver id current at conversion time; ReplaceDriverGuid can overwrite it
            // later.
            driverStateConfigurationInfo.DriverIdentifier = Driver.Identifier;
            // A state present in the constructor's replacement map takes that Guid, otherwise the
            // fresh id from innerStates. The StateConfigurationInfo in States keeps its own fresh
            // id even when replaced here. A state in neither map throws KeyNotFoundException, and
            // a null State throws in ContainsKey.
            driverStateConfigurationInfo.StateIdentifier = replaceGuids.ContainsKey(driverStateSettingsInfo.State) ? replaceGuids[driverStateSettingsInfo.State] : innerStates[driverStateSettingsInfo.State].StateIdentifier;
            // Simple providers also need innerSnapshots, because their snapshot items are
            // translated from old to new snapshot ids.
            driverStateConfigurationInfo.Provider = Get(driverStateSettingsInfo.Provider);
            driverStateConfigurationInfo.IsActive = driverStateSettingsInfo.IsActive;
            driverStateConfigurationInfo.Publish = driverStateSettingsInfo.Publish;
        }

        private StateTriggerInfo Get(StateTriggerBaseSettingsInfo stateTriggerBaseSettingsInfo)
        {
            if (stateTriggerBaseSettingsInfo == null) {
                return null;
            }

            // The cast in each case throws InvalidCastException when Type does not match the
            // runtime class; any other Type value throws NotSupportedException.
            switch (stateTriggerBaseSettingsInfo.Type) {
                case StateTriggerType.Snapshot: {
                    var result = new StateSnapshotTriggerInfo();
                    Fill(result, (StateSnapshotTriggerSettingsInfo)stateTriggerBaseSettingsInfo);
                    return result;
                }
                case StateTriggerType.State: {
                    var result = new StateStateTriggerInfo();
                    Fill(result, (StateStateTriggerSettingsInfo)stateTriggerBaseSettingsInfo);
                    return result;
                }
                case StateTriggerType.Timer: {
                    var result = new StateTimerTriggerInfo();
                    Fill(result, (StateTimerTriggerSettingsInfo)stateTriggerBaseSettingsInfo);
                    return result;
                }
                default: {
                    throw new NotSupportedException();
                }
            }
        }

        private void Fill(StateSnapshotTriggerInfo stateSnapshotTriggerInfo, StateSnapshotTriggerSettingsInfo stateSnapshotTriggerSettingsInfo)
        {
            // Trigger ids are regenerated on each Calculate, so they never carry over from the
            // settings.
            stateSnapshotTriggerInfo.TriggerIdentifier = Guid.NewGuid();
            stateSnapshotTriggerInfo.Type = StateTriggerType.Snapshot;
            // Reads the referenced snapshot's current Identifier; if that object is one of
            // Driver.Snapshots, it already holds the new id from the snapshot step.
            stateSnapshotTriggerInfo.SnapshotIdentifier = stateSnapshotTriggerSettingsInfo.Snapshot.Identifier;
        }

        private void Fill(StateStateTriggerInfo stateStateTriggerInfo, StateStateTriggerSettingsInfo stateStateTriggerSettingsInfo)
        {
            stateStateTriggerInfo.TriggerIdentifier = Guid.NewGuid();
            stateStateTriggerInfo.Type = StateTriggerType.State;
            // If the referenced DriverState is one of the converted settings, its Identifier was
            // already replaced by the new Guid, so the trigger matches the converted driver
            // state's Identifier.
            stateStateTriggerInfo.DriverStateIdentifier = stateStateTriggerSettingsInfo.DriverState.Identifier;
        }

        private void Fill(StateTimerTriggerInfo stateTimerTriggerInfo, StateTimerTriggerSettingsInfo stateTimerTriggerSettingsInfo)
        {
            stateTimerTriggerInfo.TriggerIdentifier = Guid.NewGuid();
            stateTimerTriggerInfo.Type = StateTriggerType.Timer;
            stateTimerTriggerInfo.Period = stateTimerTriggerSettingsInfo.Period;
        }

        #endregion

        #region Internal methods (process state provider settings)

        private StateProviderInfo Get(StateProviderBaseSettingsInfo stateProviderBaseSettingsInfo)
        {
            if (stateProviderBaseSettingsInfo == null) {
                return null;
            }

            switch (stateProviderBaseSettingsInfo.Type) {
                case StateProviderType.Simple: {
                    var result = new SimpleStateProviderInfo();
                    Fill(result, (StateSimpleProviderSettingsInfo)stateProviderBaseSettingsInfo);
                    return result;
                }
                case StateProviderType.Script: {
                    var result = new ScriptStateProviderInfo();
                    Fill(result, (StateScriptProviderSettingsInfo)stateProviderBaseSettingsInfo);
                    return result;
                }
                default: {
                    throw new NotSupportedException();
                }
            }
        }

        private void Fill(SimpleStateProviderInfo simpleStateProviderInfo, StateSimpleProviderSettingsInfo stateSimpleProviderSettingsInfo)
        {
            simpleStateProviderInfo.Type = StateProviderType.Simple;
            // Each snapshot item is rebuilt with its snapshot id translated; a null DataItems
            // makes Select throw ArgumentNullException.
            simpleStateProviderInfo.DataItems = stateSimpleProviderSettingsInfo.DataItems
                .Select(item => new NameSnapshotItemPairInfo {
                    Name = item.Name,
                    SnapshotItem = Get(item.SnapshotItem)
                })
                .ToArray();
        }

        private void Fill(ScriptStateProviderInfo scriptStateProviderInfo, StateScriptProviderSettingsInfo stateScriptProviderSettingsInfo)
        {
            scriptStateProviderInfo.Type = StateProviderType.Script;
            scriptStateProviderInfo.ScriptText = stateScriptProviderSettingsInfo.ScriptText;
        }

        #endregion

        #region Internal methods (process snapshot item settings)

        private SnapshotItemInfo Get(SnapshotItemInfo snapshotItemInfo)
        {
            if (snapshotItemInfo == null) {
                return null;
            }

            var result = new SnapshotItemInfo();
            Fill(result, snapshotItemInfo);
            return result;
        }

        private void Fill(SnapshotItemInfo snapshotItemInfo, SnapshotItemInfo snapshotItemSettingsInfo)
        {
            // Translates the old snapshot id to the renumbered one; an id absent from the imported
            // snapshots throws KeyNotFoundException.
            snapshotItemInfo.SnapshotIdentifier = innerSnapshots[snapshotItemSettingsInfo.SnapshotIdentifier].Identifier;
            snapshotItemInfo.DescriptorName = snapshotItemSettingsInfo.DescriptorName;
            snapshotItemInfo.OperationType = snapshotItemSettingsInfo.OperationType;
            snapshotItemInfo.OperationValue = snapshotItemSettingsInfo.OperationValue;
        }

        #endregion

        public ImportToInfoCalculateProvider(IDictionary<StateSettingsInfo, Guid> guids = null)
        {
            // The supplied map is copied, so later changes to the caller's dictionary have no
            // effect. Keys are state settings objects, so a replacement applies only to driver
            // states whose State equals one of those keys.
            replaceGuids = guids != null
                ? new Dictionary<StateSettingsInfo, Guid>(guids)
                : new Dictionary<StateSettingsInfo, Guid>();
        }
    }
}
