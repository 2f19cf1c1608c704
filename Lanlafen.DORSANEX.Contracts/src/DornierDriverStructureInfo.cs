/*
 * Adds nothing to DriverStructureInfo and is listed as a known subtype on that base.
 */
using Newtonsoft.Json;
using NJsonSchema.NewtonsoftJson.Converters;


namespace Lanlafen.DORSANEX.Contracts;

public class DornierDriverStructureInfo : DriverStructureInfo
{
}
