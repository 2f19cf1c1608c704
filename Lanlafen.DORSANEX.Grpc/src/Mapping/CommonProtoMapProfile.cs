/*
 * Registers AutoMapper conversions used by the gRPC layer: dates go out as UTC timestamps and come
 * back as local time, and strings pass through a NullableString wrapper so null survives.
 */
using System;
using AutoMapper;
using Google.Protobuf.WellKnownTypes;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Grpc.ProtoContracts;

namespace Lanlafen.DORSANEX.Grpc.Mapping;

/// <summary>
/// The profile of map for Common grpc services.
/// </summary>
public class CommonProtoMapProfile : Profile
{
  /// <summary>
  /// Initializes a new instance of the <see cref="CommonProtoMapProfile"/> class.
  /// </summary>
  public CommonProtoMapProfile()
  {
    // Timestamp.FromDateTime only accepts UTC values, hence ToUniversalTime first.
    CreateMap<DateTime, Timestamp>()
        .ConvertUsing(t => Timestamp.FromDateTime(t.ToUniversalTime()));
    // A round trip keeps the instant, but the result's kind becomes Local.
    CreateMap<Timestamp, DateTime>()
        .ConvertUsing(t => t.ToDateTime().ToLocalTime());

    CreateMap<TimeSpan, Duration>()
        .ConvertUsing(t => Duration.FromTimeSpan(t));
    CreateMap<Duration, TimeSpan>()
        .ConvertUsing(t => t.ToTimeSpan());

    // A null string maps to a null wrapper, not to an empty Value.
    CreateMap<string, NullableString>()
        .ConvertUsing(s => s == null ? null : new NullableString() { Value = s });
    CreateMap<NullableString, string>()
        .ConvertUsing(s => s == null ? null : s.Value);

    CreateMap<ProtoContracts.CertificateInfo, Contracts.CertificateInfo>()
          .ReverseMap();
  }
}
