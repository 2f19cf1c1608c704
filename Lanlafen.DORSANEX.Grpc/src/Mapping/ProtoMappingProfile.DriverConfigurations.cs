/*
 * Converts driver configuration objects between a contract class hierarchy and a protobuf message
 * whose oneof field holds one concrete driver type. The contract-to-message direction picks the
 * oneof field from the object's runtime type. The message-to-contract direction picks the contract
 * type from whichever oneof field is set. Both directions hand the actual field copying to
 * ctx.Mapper.Map, so every concrete contract/proto pair needs its own map in the same AutoMapper
 * configuration.
 */
using System;
using AutoMapper;
using Lanlafen.DORSANEX.Grpc.ProtoContracts;

namespace Lanlafen.DORSANEX.Grpc.Mapping;

public partial class ProtoMappingProfile : Profile
{
	/// <summary>
	/// Registers both conversion directions on this profile. Each added driver type needs a new arm
	/// in both switches and a matching oneof field, or it takes the fallback paths below.
	/// </summary>
	private void DriverConfigurationInfoMapping()
	{
		// The destination type is the wrapper message, so a caller mapping any contract
		// configuration gets a oneof with exactly one field set.
		var configurationToOneOf = CreateMap<Contracts.DriverConfigurationInfo, DriverConfigurationInfoOneOf>();
		// The destination argument is discarded, so a new wrapper is always built and any existing
		// destination object is ignored. The specific type arms must stay ahead of `not null`,
		// because `not null` matches every instance and would make them unreachable. An object
		// whose runtime type has no arm here is sent through the base-type map and stored in the
		// generic DriverConfigurationInfo field. For example, an object that is neither Fanuc nor
		// any other listed type ends up there, carrying only what the base map copies. A null
		// source that reaches this converter falls through to the last arm and throws
		// NotImplementedException.
		configurationToOneOf
			.ConvertUsing((s, _, ctx) => s switch {
				Contracts.DornierDriverConfigurationInfo dornier => new DriverConfigurationInfoOneOf {DornierDriverConfigurationInfo = ctx.Mapper.Map<ProtoContracts.DornierDriverConfigurationInfo>(dornier)},
				Contracts.FanucDriverConfigurationInfo fanuc => new DriverConfigurationInfoOneOf {FanucDriverConfigurationInfo = ctx.Mapper.Map<ProtoContracts.FanucDriverConfigurationInfo>(fanuc)},
				Contracts.HaasMnetDriverConfigurationInfo haasMnet => new DriverConfigurationInfoOneOf {HaasMnetDriverConfigurationInfo = ctx.Mapper.Map<ProtoContracts.HaasMnetDriverConfigurationInfo>(haasMnet)},
				Contracts.HaasNextGenerationDriverConfigurationInfo haasNextGeneration => new DriverConfigurationInfoOneOf {HaasNextGenerationDriverConfigurationInfo = ctx.Mapper.Map<ProtoContracts.HaasNextGenerationDriverConfigurationInfo>(haasNextGeneration)},
				Contracts.HaasSerialDriverConfigurationInfo haasSerial => new DriverConfigurationInfoOneOf {HaasSerialDriverConfigurationInfo = ctx.Mapper.Map<ProtoContracts.HaasSerialDriverConfigurationInfo>(haasSerial)},
				Contracts.IfmDriverConfigurationInfo ifm => new DriverConfigurationInfoOneOf {IfmDriverConfigurationInfo = ctx.Mapper.Map<ProtoContracts.IfmDriverConfigurationInfo>(ifm)},
				Contracts.MayerAndCieDriverConfigurationInfo mayerAndCie => new DriverConfigurationInfoOneOf {MayerAndCieDriverConfigurationInfo = ctx.Mapper.Map<ProtoContracts.MayerAndCieDriverConfigurationInfo>(mayerAndCie)},
				Contracts.MazakDriverConfigurationInfo mazak => new DriverConfigurationInfoOneOf {MazakDriverConfigurationInfo = ctx.Mapper.Map<ProtoContracts.MazakDriverConfigurationInfo>(mazak)},
				Contracts.MitsubishiDriverConfigurationInfo mitsubishi => new DriverConfigurationInfoOneOf {MitsubishiDriverConfigurationInfo = ctx.Mapper.Map<ProtoContracts.MitsubishiDriverConfigurationInfo>(mitsubishi)},
				Contracts.MtConnectDriverConfigurationInfo mtConnect => new DriverConfigurationInfoOneOf {MtConnectDriverConfigurationInfo = ctx.Mapper.Map<ProtoContracts.MtConnectDriverConfigurationInfo>(mtConnect)},
				Contracts.OkumaDriverConfigurationInfo okuma => new DriverConfigurationInfoOneOf {OkumaDriverConfigurationInfo = ctx.Mapper.Map<ProtoContracts.OkumaDriverConfigurationInfo>(okuma)},
				Contracts.OpcUaDriverConfigurationInfo opcUa => new DriverConfigurationInfoOneOf {OpcUaDriverConfigurationInfo = ctx.Mapper.Map<ProtoContracts.OpcUaDriverConfigurationInfo>(opcUa)},
				Contracts.SiemensOperateSl7DriverConfigurationInfo siemensSl7 => new DriverConfigurationInfoOneOf {SiemensOperateSl7DriverConfigurationInfo = ctx.Mapper.Map<ProtoContracts.SiemensOperateSl7DriverConfigurationInfo>(siemensSl7)},
				Contracts.SiemensOperateSldDriverConfigurationInfo siemensSld => new DriverConfigurationInfoOneOf {SiemensOperateSldDriverConfigurationInfo = ctx.Mapper.Map<ProtoContracts.SiemensOperateSldDriverConfigurationInfo>(siemensSld)},
				Contracts.VirtualDriverConfigurationInfo virtualDriver => new DriverConfigurationInfoOneOf {VirtualDriverConfigurationInfo = ctx.Mapper.Map<ProtoContracts.VirtualDriverConfigurationInfo>(virtualDriver)},
				not null => new DriverConfigurationInfoOneOf {DriverConfigurationInfo = ctx.Mapper.Map<ProtoContracts.DriverConfigurationInfo>(s)},
				_ => throw new NotImplementedException(
					$@"Mapping 'base->OneOf' is not supported for type: {nameof(Contracts.DriverConfigurationInfo)}"),
			});

		// The declared destination is the base contract type, but the converter returns the
		// concrete subclass that matches the set oneof field. Callers can therefore test the
		// result with type patterns.
		var oneOfToConfiguration = CreateMap<DriverConfigurationInfoOneOf, Contracts.DriverConfigurationInfo>();
		// Dispatch uses ValueCase rather than testing each field for null, because only the field
		// named by ValueCase holds the payload. A message with no oneof field set reports
		// ValueOneofCase.None, matches no arm, and throws NotImplementedException. The
		// DriverConfigurationInfo arm is the inverse of the forward fallback: it returns a base
		// contract object, not one of the subclasses.
		oneOfToConfiguration
			.ConvertUsing((s, _, ctx) => s switch {
				{ValueCase: DriverConfigurationInfoOneOf.ValueOneofCase.DornierDriverConfigurationInfo} => ctx.Mapper.Map<Contracts.DornierDriverConfigurationInfo>(s.DornierDriverConfigurationInfo),
				{ValueCase: DriverConfigurationInfoOneOf.ValueOneofCase.FanucDriverConfigurationInfo} => ctx.Mapper.Map<Contracts.FanucDriverConfigurationInfo>(s.FanucDriverConfigurationInfo),
				{ValueCase: DriverConfigurationInfoOneOf.ValueOneofCase.HaasMnetDriverConfigurationInfo} => ctx.Mapper.Map<Contracts.HaasMnetDriverConfigurationInfo>(s.HaasMnetDriverConfigurationInfo),
				{ValueCase: DriverConfigurationInfoOneOf.ValueOneofCase.HaasNextGenerationDriverConfigurationInfo} => ctx.Mapper.Map<Contracts.HaasNextGenerationDriverConfigurationInfo>(s.HaasNextGenerationDriverConfigurationInfo),
				{ValueCase: DriverConfigurationInfoOneOf.ValueOneofCase.HaasSerialDriverConfigurationInfo} => ctx.Mapper.Map<Contracts.HaasSerialDriverConfigurationInfo>(s.HaasSerialDriverConfigurationInfo),
				{ValueCase: DriverConfigurationInfoOneOf.ValueOneofCase.IfmDriverConfigurationInfo} => ctx.Mapper.Map<Contracts.IfmDriverConfigurationInfo>(s.IfmDriverConfigurationInfo),
				{ValueCase: DriverConfigurationInfoOneOf.ValueOneofCase.MayerAndCieDriverConfigurationInfo} => ctx.Mapper.Map<Contracts.MayerAndCieDriverConfigurationInfo>(s.MayerAndCieDriverConfigurationInfo),
				{ValueCase: DriverConfigurationInfoOneOf.ValueOneofCase.MazakDriverConfigurationInfo} => ctx.Mapper.Map<Contracts.MazakDriverConfigurationInfo>(s.MazakDriverConfigurationInfo),
				{ValueCase: DriverConfigurationInfoOneOf.ValueOneofCase.MitsubishiDriverConfigurationInfo} => ctx.Mapper.Map<Contracts.MitsubishiDriverConfigurationInfo>(s.MitsubishiDriverConfigurationInfo),
				{ValueCase: DriverConfigurationInfoOneOf.ValueOneofCase.MtConnectDriverConfigurationInfo} => ctx.Mapper.Map<Contracts.MtConnectDriverConfigurationInfo>(s.MtConnectDriverConfigurationInfo),
				{ValueCase: DriverConfigurationInfoOneOf.ValueOneofCase.OkumaDriverConfigurationInfo} => ctx.Mapper.Map<Contracts.OkumaDriverConfigurationInfo>(s.OkumaDriverConfigurationInfo),
				{ValueCase: DriverConfigurationInfoOneOf.ValueOneofCase.OpcUaDriverConfigurationInfo} => ctx.Mapper.Map<Contracts.OpcUaDriverConfigurationInfo>(s.OpcUaDriverConfigurationInfo),
				{ValueCase: DriverConfigurationInfoOneOf.ValueOneofCase.SiemensOperateSl7DriverConfigurationInfo} => ctx.Mapper.Map<Contracts.SiemensOperateSl7DriverConfigurationInfo>(s.SiemensOperateSl7DriverConfigurationInfo),
				{ValueCase: DriverConfigurationInfoOneOf.ValueOneofCase.SiemensOperateSldDriverConfigurationInfo} => ctx.Mapper.Map<Contracts.SiemensOperateSldDriverConfigurationInfo>(s.SiemensOperateSldDriverConfigurationInfo),
				{ValueCase: DriverConfigurationInfoOneOf.ValueOneofCase.VirtualDriverConfigurationInfo} => ctx.Mapper.Map<Contracts.VirtualDriverConfigurationInfo>(s.VirtualDriverConfigurationInfo),
				{ValueCase: DriverConfigurationInfoOneOf.ValueOneofCase.DriverConfigurationInfo} => ctx.Mapper.Map<Contracts.DriverConfigurationInfo>(s.DriverConfigurationInfo),
				_ => throw new NotImplementedException(
					$@"Mapping OneOf->base is not supported for type: {nameof(Contracts.DriverConfigurationInfo)}"),
			});
	}
}
