/*
 * Base of the node configurations; the JSON inheritance converter turns serialized values back
 * into the static or empty node subtype.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using NJsonSchema.NewtonsoftJson.Converters;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.Contracts;

[JsonConverter(typeof(JsonInheritanceConverter))]
[KnownType(typeof(StaticNodeConfig))]
[KnownType(typeof(EmptyNodeConfig))]
public class NodeConfig
{

}
