/*
 * Polymorphic OPC UA user identity with a policy id. The converter turns serialized values back
 * into the anonymous or user-name subtype, and the user-name credentials default to empty strings
 * rather than null.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using NJsonSchema.NewtonsoftJson.Converters;

namespace Lanlafen.DORSANEX.Contracts;

[JsonConverter(typeof(JsonInheritanceConverter))]
[KnownType(typeof(OpcUaAnonymousIdentityConfig))]
[KnownType(typeof(OpcUaUserNameIdentityConfig))]
public class OpcUaUserIdentityConfig
{
  public string PolicyId { get; set; }
}

public class OpcUaAnonymousIdentityConfig : OpcUaUserIdentityConfig
{

}

public class OpcUaUserNameIdentityConfig : OpcUaUserIdentityConfig
{
  public string UserName { get; set; } = "";

  public string Password { get; set; } = "";
}
