/*
 * Base for driver structure descriptions. Each one identifies a driver and lists what the driver
 * exposes, in members specific to the subtype. The KnownType list and JsonInheritanceConverter
 * keep the concrete subtype under both DataContract and JSON serialization when the declared type
 * is this base. Each new structure subtype must therefore be registered here.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using NJsonSchema.NewtonsoftJson.Converters;


namespace Lanlafen.DORSANEX.Contracts;

[JsonConverter(typeof(JsonInheritanceConverter))]
[KnownType(typeof(DornierDriverStructureInfo))]
[KnownType(typeof(FanucDriverStructureInfo))]
[KnownType(typeof(HaasSerialDriverStructureInfo))]
[KnownType(typeof(HaasNextGenerationDriverStructureInfo))]
[KnownType(typeof(HaasMnetDriverStructureInfo))]
[KnownType(typeof(IfmDriverStructureInfo))]
[KnownType(typeof(MazakDriverStructureInfo))]
[KnownType(typeof(MayerAndCieDriverStructureInfo))]
[KnownType(typeof(MitsubishiDriverStructureInfo))]
[KnownType(typeof(MtConnectDriverStructureInfo))]
[KnownType(typeof(OpcUaDriverStructureInfo))]
[KnownType(typeof(OkumaDriverStructureInfo))]
[KnownType(typeof(SiemensDriverStructureInfo))]
[KnownType(typeof(VseDriverStructureInfo))]
public class DriverStructureInfo
{

  public Guid DriverIdentifier { get; set; }

  public string DriverName { get; set; }

  public DorsanexDriverType DriverType { get; set; }

}
