/*
 * Defines the polymorphic device availability setting. The empty base class carries the JSON
 * inheritance converter and lists three known subtypes, so a serialized value comes back as the
 * connection, script or state-machine variant. The state-machine variant names a target node, an
 * expected result type and an expected result list that starts empty rather than null.
 */
using System;
using NJsonSchema.NewtonsoftJson.Converters;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Lanlafen.DORSANEX.Contracts;

[JsonConverter(typeof(JsonInheritanceConverter))]
[KnownType(typeof(DeviceAvailabilityByConnectedConfig))]
[KnownType(typeof(DeviceAvailabilityByScriptConfig))]
[KnownType(typeof(DeviceAvailabilityByStateMachineConfig))]
public class DeviceAvailabilityConfigExtension
{

}

public class DeviceAvailabilityByConnectedConfig : DeviceAvailabilityConfigExtension
{

}

public class DeviceAvailabilityByScriptConfig : DeviceAvailabilityConfigExtension
{
  public string Content { get; set; }
}

public class DeviceAvailabilityByStateMachineConfig : DeviceAvailabilityConfigExtension
{
  public NodeConfig Target { get; set; }

  public DeviceAvailabilityByStateMachineType ExpectedResultType { get; set; }

  public string[] ExpectedResults { get; set; } = Array.Empty<string>();
}
