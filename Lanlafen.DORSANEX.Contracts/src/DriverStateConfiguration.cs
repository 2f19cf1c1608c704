/*
 * Describes a driver state in flat form. It refers to its driver, state definition, trigger
 * snapshots and trigger states through Guid identifiers, where DriverSettingsInfo embeds whole
 * objects instead. Triggers and providers deserialize polymorphically through
 * JsonInheritanceConverter and the KnownType lists. UpdateDriverStateRequest carries only the
 * name, group, device class and number, and the provider.
 */
using NJsonSchema.Annotations;
using NJsonSchema.NewtonsoftJson.Converters;
using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;

namespace Lanlafen.DORSANEX.Contracts
{
  public class DriverStateConfigurationInfo
  {
    public Guid Identifier { get; set; }

    public DriverDeviceClass DeviceClass { get; set; }

    public int DeviceNumber { get; set; }

    public Guid DriverIdentifier { get; set; }

    public string Name { get; set; }

    /// <summary>
    /// Each trigger has its own TriggerIdentifier, so entries in this array can be told apart even
    /// when they share a Type.
    /// </summary>
    public StateTriggerInfo[] Triggers { get; set; }

    public StateProviderInfo Provider { get; set; }

    public bool IsActive { get; set; }

    public bool Publish { get; set; }

    public string Group { get; set; }

    public Guid StateIdentifier { get; set; }

    public string ExternalIdentifier { get; set; }
  }

  public class NameSnapshotItemPairInfo
  {
    public string Name { get; set; }
    public string Formula { get; set; }
    public SnapshotItemInfo SnapshotItem { get; set; }
  }

  public class ScriptStateProviderInfo : StateProviderInfo
  {
    public string ScriptText { get; set; }
  }

  public class SimpleStateProviderInfo : StateProviderInfo
  {
    public NameSnapshotItemPairInfo[] DataItems { get; set; }
  }

  /// <summary>
  /// Only ScriptStateProviderInfo and SimpleStateProviderInfo are registered, so a provider
  /// subclass must be added here before it can deserialize as itself.
  /// </summary>
  [JsonConverter(typeof(JsonInheritanceConverter))]
  [KnownType(typeof(ScriptStateProviderInfo))]
  [KnownType(typeof(SimpleStateProviderInfo))]
  public class StateProviderInfo
  {
    public StateProviderType Type { get; set; }
  }

  public class StateSnapshotTriggerInfo : StateTriggerInfo
  {
    public Guid SnapshotIdentifier { get; set; }
  }

  public class StateStateTriggerInfo : StateTriggerInfo
  {
    public Guid DriverStateIdentifier { get; set; }
  }

  public class StateTimerTriggerInfo : StateTriggerInfo
  {
    public TimeSpan Period { get; set; }
  }

  /// <summary>
  /// Lists all three trigger subclasses so that the converter can map each serialized trigger back
  /// to its concrete type.
  /// </summary>
  [JsonConverter(typeof(JsonInheritanceConverter))]
  [KnownType(typeof(StateSnapshotTriggerInfo))]
  [KnownType(typeof(StateStateTriggerInfo))]
  [KnownType(typeof(StateTimerTriggerInfo))]
  public class StateTriggerInfo
  {
    public Guid TriggerIdentifier { get; set; }

    public StateTriggerType Type { get; set; }
  }

  /// <summary>
  /// Has no identifier, triggers, IsActive or Publish, so a request of this type carries no values
  /// for those fields.
  /// </summary>
  public class UpdateDriverStateRequest
  {
    public string Name { get; set; }
    
    public string Group { get; set; }
    
    public DriverDeviceClass DeviceClass { get; set; }
    
    public int DeviceNumber { get; set; }
    
    public StateProviderInfo Provider { get; set; }
  }
}
