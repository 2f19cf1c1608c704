/*
 * Polymorphic base for program transform settings; the JSON inheritance converter turns serialized
 * values back into the skip, transform-script or rename-script subtype.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using NJsonSchema.NewtonsoftJson.Converters;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.Contracts;

[JsonConverter(typeof(JsonInheritanceConverter))]
[KnownType(typeof(ProgramTransformSkipConfig))]
[KnownType(typeof(ProgramTransformByScriptConfig))]
[KnownType(typeof(ProgramRenameByScriptConfig))]
public class ProgramTransformConfigExtension
{
}
