/*
 * Base of the OPC UA read rules, with an optional numeric Id; the JSON inheritance converter turns
 * serialized rules back into one of the four listed subtypes.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using NJsonSchema.NewtonsoftJson.Converters;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.Contracts;

[JsonConverter(typeof(JsonInheritanceConverter))]
[KnownType(typeof(OpcUaReadAsComplexTypeRule))]
[KnownType(typeof(OpcUaReadByScriptRule))]
[KnownType(typeof(OpcUaReadBySubscriptionRule))]
[KnownType(typeof(OpcUaReadSkipRule))]
public class OpcUaReadRule
{
  public int? Id { get; set; }
}
