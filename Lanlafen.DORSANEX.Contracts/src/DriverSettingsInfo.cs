/*
 * Holds the settings tree for one driver: its configuration, the state definitions and the
 * per-device driver states. Each driver state embeds its state definition, triggers and provider
 * as whole objects rather than referring to them by identifier. The trigger and provider
 * hierarchies are polymorphic through JsonInheritanceConverter, which uses the KnownType
 * attributes to pick the subclass. A state trigger nests a whole DriverStateSettingsInfo, and a
 * snapshot trigger nests a whole snapshot configuration.
 */
using NJsonSchema.NewtonsoftJson.Converters;
using Newtonsoft.Json;
using NJsonSchema.Annotations;
using System;
using System.Runtime.Serialization;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.Contracts
{
  public class DriverSettingsInfo
  {
    public string Name { get; set; }
    
    public DriverConfigurationInfo Driver { get; set; }
    
    public StateSettingsInfo[] States { get; set; }
    
    public DriverStateSettingsInfo[] DriverStates { get; set; }
  }

  public class DriverStateSettingsInfo
  {
    public Guid Identifier { get; set; }
    
    public DriverDeviceClass DeviceClass { get; set; }
    
    public int DeviceNumber { get; set; }
    
    public string Group { get; set; }
    
    public StateSettingsInfo State { get; set; }
    
    public StateTriggerBaseSettingsInfo[] Triggers { get; set; }
    
    public StateProviderBaseSettingsInfo Provider { get; set; }
    
    public bool IsActive { get; set; }
    
    public bool Publish { get; set; }
  }

  public class NameSnapshotItemPairSettingsInfo
  {
    public string Name { get; set; }
    public string Formula { get; set; }
    public SnapshotItemInfo SnapshotItem { get; set; }
  }

  /// <summary>
  /// Every provider subclass must be listed here with KnownType, because the converter resolves
  /// subtypes from this list. A new provider type without an entry cannot round-trip as its own
  /// subclass.
  /// </summary>
  [JsonConverter(typeof(JsonInheritanceConverter))]
  [KnownType(typeof(StateSimpleProviderSettingsInfo))]
  [KnownType(typeof(StateScriptProviderSettingsInfo))]
  public class StateProviderBaseSettingsInfo
  {
    public StateProviderType Type { get; set; }
  }

  public class StateScriptProviderSettingsInfo : StateProviderBaseSettingsInfo
  {
    public string ScriptText { get; set; }
  }

  public class StateSimpleProviderSettingsInfo : StateProviderBaseSettingsInfo
  {
    public NameSnapshotItemPairSettingsInfo[] DataItems { get; set; }
  }

  public class StateSnapshotTriggerSettingsInfo : StateTriggerBaseSettingsInfo
  {
    public SnapshotConfigurationBaseInfo Snapshot { get; set; }
  }

  public class StateStateTriggerSettingsInfo : StateTriggerBaseSettingsInfo
  {
    /// <summary>
    /// Nests the triggering driver state by value, and that state can hold triggers of its own, so
    /// a chain of state triggers serializes as a nested object graph.
    /// </summary>
    public DriverStateSettingsInfo DriverState { get; set; }
  }

  public class StateTimerTriggerSettingsInfo : StateTriggerBaseSettingsInfo
  {
    public TimeSpan Period { get; set; }
  }

  [JsonConverter(typeof(JsonInheritanceConverter))]
  [KnownType(typeof(StateStateTriggerSettingsInfo))]
  [KnownType(typeof(StateSnapshotTriggerSettingsInfo))]
  [KnownType(typeof(StateTimerTriggerSettingsInfo))]
  public class StateTriggerBaseSettingsInfo
  {
    public StateTriggerType Type { get; set; }
  }

  public class StateSettingsInfo
  {
    public Guid Identifier { get; set; }

    public string Name { get; set; }

    public string[] Items { get; set; }
  }
}
