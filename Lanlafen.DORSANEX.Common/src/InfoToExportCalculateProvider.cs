/*
 * Turns a driver's configuration records into one DriverSettingsInfo graph for export. Calculate
 * stores the driver first, builds state settings, then builds driver-state settings that point at
 * those states by identifier, and finally attaches triggers in a second pass. Providers and
 * triggers are turned into a matching settings subclass according to their Type value and filled
 * by overloaded Fill methods. The fields carry intermediate results between these steps, so the
 * call order matters, and each Calculate call replaces the previous result.
 */
using System;
using System.Linq;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.Common
{
  public class InfoToExportCalculateProvider
  {
    /// <summary>
    /// Must be filled before driver states are built, because each driver state looks up its state
    /// here by identifier.
    /// </summary>
    private StateSettingsInfo[] innerStates;
    private DriverStateSettingsInfo[] innerDriverStates;

    public DriverSettingsInfo DriverSettings { get; private set; }

    /// <summary>
    /// A null driver throws, while null or empty state and driver-state arrays produce empty
    /// arrays. DriverSettings is assigned first because the provider and trigger Fill methods read
    /// DriverSettings.Driver.Snapshots.
    /// </summary>
    public void Calculate(DriverConfigurationInfo driverConfigurationInfo,
                          StateConfigurationInfo[] stateConfigurationInfos,
                          DriverStateConfigurationInfo[] driverStateInfos)
    {
      if (driverConfigurationInfo == null)
      {
        throw new ArgumentNullException(nameof(driverConfigurationInfo));
      }
      
      DriverSettings = new DriverSettingsInfo(){
        Name = driverConfigurationInfo.Name,
        Driver = driverConfigurationInfo
      };
      
      InitializeStateSettingsArray(stateConfigurationInfos);
      InitializeDriverStateSettingsArray(driverStateInfos);
      
      DriverSettings.States = innerStates;
      DriverSettings.DriverStates = innerDriverStates;
    }

    private void InitializeStateSettingsArray(StateConfigurationInfo[] stateConfigurationInfos)
    {
      if (stateConfigurationInfos == null || stateConfigurationInfos.Length == 0) {
        innerStates = Array.Empty<StateSettingsInfo>();
        return;
      }

      innerStates = stateConfigurationInfos.Select(st =>
        new StateSettingsInfo(){
          Identifier = st.StateIdentifier,
          Name = st.Name,
          Items = st.Items
        }).ToArray();
    }

    private void InitializeDriverStateSettingsArray(DriverStateConfigurationInfo[] driverStateConfigurationInfos)
    {
      if (driverStateConfigurationInfos == null || driverStateConfigurationInfos.Length == 0) {
        innerDriverStates = Array.Empty<DriverStateSettingsInfo>();
        return;
      }

      innerDriverStates = driverStateConfigurationInfos.Select(ds =>
        new DriverStateSettingsInfo(){
          State = innerStates.Single(st => st.Identifier == ds.StateIdentifier),
          Identifier = ds.Identifier,
          DeviceClass = ds.DeviceClass,
          DeviceNumber = ds.DeviceNumber,
          Group = ds.Group,
          Provider = Get(ds.Provider),
          IsActive = ds.IsActive,
          Publish = ds.Publish
        }).ToArray();

      // Triggers are attached only after innerDriverStates is fully assigned, because a State
      // trigger resolves its target against innerDriverStates. Inside the Select above, that field
      // would still hold the previous value. Driver states with no triggers keep their default
      // Triggers value.
      foreach (var driverStateConfigurationInfo in driverStateConfigurationInfos)
      {
        if(driverStateConfigurationInfo.Triggers == null || driverStateConfigurationInfo.Triggers.Length == 0)
          continue;

        // Driver-state identifiers must be unique here, or Single throws.
        innerDriverStates.Single(ds => ds.Identifier == driverStateConfigurationInfo.Identifier).Triggers =
          driverStateConfigurationInfo.Triggers.Select(tr => Get(tr)).ToArray();
      }
    }

    /// <summary>
    /// A null provider gives null. The cast throws if the Type value disagrees with the runtime
    /// class, and any other Type throws NotSupportedException.
    /// </summary>
    private StateProviderBaseSettingsInfo Get(StateProviderInfo stateProviderInfo)
    {
      if(stateProviderInfo == null)
        return null;

      StateProviderBaseSettingsInfo expBase;
      switch (stateProviderInfo.Type) {
        case StateProviderType.Simple:
          Fill(expBase = new StateSimpleProviderSettingsInfo(), (SimpleStateProviderInfo)stateProviderInfo);
          break;
        case StateProviderType.Script:
          Fill(expBase = new StateScriptProviderSettingsInfo(), (ScriptStateProviderInfo)stateProviderInfo);
          break;
        default:
          throw new NotSupportedException();
      }
      return expBase;
    }

    private void Fill(StateProviderBaseSettingsInfo expBase, SimpleStateProviderInfo simpleStateProviderInfo)
    {
      var ex = (StateSimpleProviderSettingsInfo) expBase;
      ex.Type = simpleStateProviderInfo.Type;
      // Each data item's snapshot must match exactly one driver snapshot by identifier. The
      // identifier comes from the matched snapshot, and the descriptor and operation fields come
      // from the data item.
      ex.DataItems = simpleStateProviderInfo.DataItems.Select(di =>
        new NameSnapshotItemPairSettingsInfo() {
          Name = di.Name,
          SnapshotItem = DriverSettings.Driver.Snapshots.Where(sn => sn.Identifier == di.SnapshotItem.SnapshotIdentifier)
            .Select(s => new SnapshotItemInfo(){SnapshotIdentifier = s.Identifier,
              DescriptorName = di.SnapshotItem.DescriptorName,
              OperationType = di.SnapshotItem.OperationType,
              OperationValue = di.SnapshotItem.OperationValue}).Single()
        }).ToArray();
    }

    private void Fill(StateProviderBaseSettingsInfo expBase, ScriptStateProviderInfo scriptStateProviderInfo)
    {
      var ex = (StateScriptProviderSettingsInfo)expBase;
      ex.Type = scriptStateProviderInfo.Type;
      ex.ScriptText = scriptStateProviderInfo.ScriptText;
    }

    /// <summary>
    /// Works like the provider mapping: null gives null, and Snapshot, State and Timer triggers
    /// each get their own settings class.
    /// </summary>
    private StateTriggerBaseSettingsInfo Get(StateTriggerInfo stateTriggerInfo)
    {
      if(stateTriggerInfo == null)
        return null;

      StateTriggerBaseSettingsInfo expBase;
      switch (stateTriggerInfo.Type) {
        case StateTriggerType.Snapshot:
          Fill(expBase = new StateSnapshotTriggerSettingsInfo(), (StateSnapshotTriggerInfo)stateTriggerInfo);
          break;
        case StateTriggerType.State:
          Fill(expBase = new StateStateTriggerSettingsInfo(), (StateStateTriggerInfo)stateTriggerInfo);
          break;
        case StateTriggerType.Timer:
          Fill(expBase = new StateTimerTriggerSettingsInfo(), (StateTimerTriggerInfo)stateTriggerInfo);
          break;
        default:
          throw new NotSupportedException();
      }
      return expBase;
    }

    private void Fill(StateTriggerBaseSettingsInfo expBase, StateSnapshotTriggerInfo stateSnapshotTriggerInfo)
    {
      var ex = (StateSnapshotTriggerSettingsInfo)expBase;
      ex.Type = stateSnapshotTriggerInfo.Type;
      // Exactly one driver snapshot must carry this identifier, or Single throws.
      ex.Snapshot = DriverSettings.Driver.Snapshots.Single(sn => sn.Identifier == stateSnapshotTriggerInfo.SnapshotIdentifier);
    }

    private void Fill(StateTriggerBaseSettingsInfo expBase, StateStateTriggerInfo stateStateTriggerInfo)
    {
      var ex = (StateStateTriggerSettingsInfo)expBase;
      ex.Type = stateStateTriggerInfo.Type;
      // Resolves against the finished driver-state array, so a trigger can point at any driver
      // state, including the one that owns it.
      ex.DriverState = innerDriverStates.Single(sn => sn.Identifier == stateStateTriggerInfo.DriverStateIdentifier);
    }

    private void Fill(StateTriggerBaseSettingsInfo expBase, StateTimerTriggerInfo stateTimerTriggerInfo)
    {
      var ex = (StateTimerTriggerSettingsInfo)expBase;
      ex.Type = stateTimerTriggerInfo.Type;
      ex.Period = stateTimerTriggerInfo.Period;
    }
  }
}
