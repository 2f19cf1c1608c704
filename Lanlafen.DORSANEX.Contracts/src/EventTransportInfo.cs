/*
 * Describes an event transport by identifier, name, transport type, rest period and resending
 * period. The gRPC variant adds an IP address and port. JsonInheritanceConverter with the
 * KnownType entry lets a base-typed value deserialize as that subclass.
 */
using System;
using NJsonSchema.Annotations;
using NJsonSchema.NewtonsoftJson.Converters;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Lanlafen.DORSANEX.Contracts
{
  [JsonConverter(typeof(JsonInheritanceConverter))]
  [KnownType(typeof(GrpcEventTransportInfo))]
  public class EventTransportInfo
  {
    public Guid TransportIdentifier { get; set; }

    public string Name { get; set; }

    public EventTransportType Transport { get; set; }

    public TimeSpan RestPeriod { get; set; }

    public TimeSpan ResendingPeriod { get; set; }
  }

  public class GrpcEventTransportInfo : EventTransportInfo
  {
    public string IpAddress { get; set; }

    public UInt16 Port { get; set; }
  }
}
