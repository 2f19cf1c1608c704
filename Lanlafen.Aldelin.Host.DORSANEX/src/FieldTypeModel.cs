/*
 * Base type for field type descriptions. JsonInheritanceConverter and the KnownType list let a
 * FieldTypeModel be serialized and read back as one of its four subtypes.
 */
using Newtonsoft.Json;

using NJsonSchema.NewtonsoftJson.Converters;

using System.Runtime.Serialization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [JsonConverter(typeof(JsonInheritanceConverter))]
  [KnownType(typeof(SimpleFieldTypeModel))]
  [KnownType(typeof(EntityFieldTypeModel))]
  [KnownType(typeof(EntitySetFieldTypeModel))]
  [KnownType(typeof(EnumFieldTypeModel))]
  public class FieldTypeModel
  {
  }
}
