/*
 * Declares the polymorphic bases for program download and upload settings. Each base carries the
 * JSON inheritance converter, and its KnownType list of five download or three upload subtypes is
 * what lets serialized values come back as the right subclass, so a new subtype has to be listed
 * here.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using NJsonSchema.NewtonsoftJson.Converters;

namespace Lanlafen.DORSANEX.Contracts;

[JsonConverter(typeof(JsonInheritanceConverter))]
[KnownType(typeof(ProgramDownloadSkipConfig))]
[KnownType(typeof(ProgramDownloadByScriptConfig))]
[KnownType(typeof(ProgramDownloadByDorsanexTransportConfig))]
[KnownType(typeof(ProgramDownloadByTemporaryFileTransferConfig))]
[KnownType(typeof(ProgramDownloadByStateMachineConfig))]
public class ProgramDownloadConfigExtension
{

}

[JsonConverter(typeof(JsonInheritanceConverter))]
[KnownType(typeof(ProgramUploadSkipConfig))]
[KnownType(typeof(ProgramUploadByScriptConfig))]
[KnownType(typeof(ProgramUploadByStateMachineConfig))]
public class ProgramUploadConfigExtension
{

}
