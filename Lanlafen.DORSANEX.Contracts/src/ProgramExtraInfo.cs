/*
 * Empty base for driver-specific program details. Its known-type and JSON inheritance settings
 * keep the concrete subtype, and the only registered subtype is FanucProgramExtraInfo.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using NJsonSchema.NewtonsoftJson.Converters;


namespace Lanlafen.DORSANEX.Contracts;

[JsonConverter(typeof(JsonInheritanceConverter))]
[KnownType(typeof(FanucProgramExtraInfo))]
public class ProgramExtraInfo
{
}
