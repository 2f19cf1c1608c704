/*
 * Base configuration shared by every driver type: identity, name, enabled flag, driver type,
 * common settings, snapshot definitions, a validity flag and a working directory. Subclasses add
 * their own connection details. The KnownType list lets DataContractSerializer resolve those
 * subclasses, and JsonInheritanceConverter lets JSON carry the concrete subtype, so both formats
 * round-trip through this base.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using NJsonSchema.NewtonsoftJson.Converters;


namespace Lanlafen.DORSANEX.Contracts;

/// <summary>
/// A configuration subclass missing from this list fails DataContractSerializer wherever the base
/// type is declared, unless the serializer is given that subclass as a known type some other way.
/// </summary>
[KnownType(typeof(VirtualDriverConfigurationInfo))]
[KnownType(typeof(SiemensOperateSldDriverConfigurationInfo))]
[KnownType(typeof(SiemensOperateSl7DriverConfigurationInfo))]
[KnownType(typeof(IfmDriverConfigurationInfo))]
[KnownType(typeof(HaasSerialDriverConfigurationInfo))]
[KnownType(typeof(HaasNextGenerationDriverConfigurationInfo))]
[KnownType(typeof(HaasMnetDriverConfigurationInfo))]
[KnownType(typeof(FanucDriverConfigurationInfo))]
[KnownType(typeof(DornierDriverConfigurationInfo))]
[KnownType(typeof(OkumaDriverConfigurationInfo))]
[KnownType(typeof(MtConnectDriverConfigurationInfo))]
[KnownType(typeof(MitsubishiDriverConfigurationInfo))]
[KnownType(typeof(MazakDriverConfigurationInfo))]
[KnownType(typeof(MayerAndCieDriverConfigurationInfo))]
[KnownType(typeof(OpcUaDriverConfigurationInfo))]
[KnownType(typeof(BaltSystemDriverConfigurationInfo))]
[JsonConverter(typeof(JsonInheritanceConverter))]
public class DriverConfigurationInfo
{
  public Guid Identifier { get; set; }

  public string Name { get; set; }

  public bool Enabled { get; set; }

  public DorsanexDriverType Type { get; set; }

  public CommonDriverConfigurationInfo Common { get; set; }

  public SnapshotConfigurationBaseInfo[] Snapshots { get; set; }

  public bool IsValid { get; set; }

  public string WorkingDir { get; set; }
}
