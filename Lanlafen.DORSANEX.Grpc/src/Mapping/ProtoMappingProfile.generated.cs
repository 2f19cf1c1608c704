/*
 * Converts between polymorphic contract DTOs and protobuf "OneOf" wrapper messages in both
 * directions, as AutoMapper maps registered in the profile constructor. Going to the wire, a type
 * switch on the runtime DTO type picks which oneof property of the wrapper to set. The nested
 * value is mapped through ctx.Mapper, so each concrete DTO/proto pair needs its own map in the
 * same configuration. Coming back, the wrapper's ValueCase picks the concrete DTO type to build.
 * Every wrapper map ignores all members, so the object built in ConstructUsing is the whole
 * result.
 */
using System;
using AutoMapper;
using Dto = Lanlafen.DORSANEX.Contracts;
using Proto = Lanlafen.DORSANEX.Grpc.ProtoContracts;

namespace Lanlafen.DORSANEX.Grpc.Mapping;

public partial class ProtoMappingProfile : Profile
{
    /// <summary>
    /// Runs once when the profile is added to an AutoMapper configuration. It registers the six
    /// wrapper map pairs inline and then calls the remaining registration methods of this partial
    /// class.
    /// </summary>
    public ProtoMappingProfile()
    {
        // Arms are tried top to bottom, so derived DTO types must come before the `{ } t17`
        // catch-all. For example, a Dto.FanucDriverStructureInfo fails the Dornier arm, matches
        // the Fanuc arm, and comes out as a wrapper whose FanucDriverStructureInfo field is set.
        // Any derived DTO with no arm of its own falls through to the catch-all and is sent as the
        // base message, so its extra fields are not carried. A new subtype therefore needs its own
        // arm above the catch-all.
        CreateMap<Dto.DriverStructureInfo, Proto.DriverStructureInfoOneOf>()
            .ConstructUsing((s, ctx) => s switch
                {
                    Dto.DornierDriverStructureInfo t3 => new Proto.DriverStructureInfoOneOf { DornierDriverStructureInfo = ctx.Mapper.Map<Proto.DornierDriverStructureInfo>(t3) },
                    Dto.FanucDriverStructureInfo t4 => new Proto.DriverStructureInfoOneOf { FanucDriverStructureInfo = ctx.Mapper.Map<Proto.FanucDriverStructureInfo>(t4) },
                    Dto.HaasMnetDriverStructureInfo t5 => new Proto.DriverStructureInfoOneOf { HaasMnetDriverStructureInfo = ctx.Mapper.Map<Proto.HaasMnetDriverStructureInfo>(t5) },
                    Dto.HaasNextGenerationDriverStructureInfo t6 => new Proto.DriverStructureInfoOneOf { HaasNextGenerationDriverStructureInfo = ctx.Mapper.Map<Proto.HaasNextGenerationDriverStructureInfo>(t6) },
                    Dto.HaasSerialDriverStructureInfo t7 => new Proto.DriverStructureInfoOneOf { HaasSerialDriverStructureInfo = ctx.Mapper.Map<Proto.HaasSerialDriverStructureInfo>(t7) },
                    Dto.IfmDriverStructureInfo t8 => new Proto.DriverStructureInfoOneOf { IfmDriverStructureInfo = ctx.Mapper.Map<Proto.IfmDriverStructureInfo>(t8) },
                    Dto.MayerAndCieDriverStructureInfo t9 => new Proto.DriverStructureInfoOneOf { MayerAndCieDriverStructureInfo = ctx.Mapper.Map<Proto.MayerAndCieDriverStructureInfo>(t9) },
                    Dto.MazakDriverStructureInfo t10 => new Proto.DriverStructureInfoOneOf { MazakDriverStructureInfo = ctx.Mapper.Map<Proto.MazakDriverStructureInfo>(t10) },
                    Dto.MitsubishiDriverStructureInfo t11 => new Proto.DriverStructureInfoOneOf { MitsubishiDriverStructureInfo = ctx.Mapper.Map<Proto.MitsubishiDriverStructureInfo>(t11) },
                    Dto.MtConnectDriverStructureInfo t12 => new Proto.DriverStructureInfoOneOf { MtConnectDriverStructureInfo = ctx.Mapper.Map<Proto.MtConnectDriverStructureInfo>(t12) },
                    Dto.OkumaDriverStructureInfo t13 => new Proto.DriverStructureInfoOneOf { OkumaDriverStructureInfo = ctx.Mapper.Map<Proto.OkumaDriverStructureInfo>(t13) },
                    Dto.OpcUaDriverStructureInfo t14 => new Proto.DriverStructureInfoOneOf { OpcUaDriverStructureInfo = ctx.Mapper.Map<Proto.OpcUaDriverStructureInfo>(t14) },
                    Dto.SiemensDriverStructureInfo t15 => new Proto.DriverStructureInfoOneOf { SiemensDriverStructureInfo = ctx.Mapper.Map<Proto.SiemensDriverStructureInfo>(t15) },
                    Dto.VseDriverStructureInfo t16 => new Proto.DriverStructureInfoOneOf { VseDriverStructureInfo = ctx.Mapper.Map<Proto.VseDriverStructureInfo>(t16) },
                    { } t17 => new Proto.DriverStructureInfoOneOf { DriverStructureInfo = ctx.Mapper.Map<Proto.DriverStructureInfo>(t17) },
                    _ => throw new NotImplementedException("Mapping 'base->OneOf' is not supported for type: DriverStructureInfo"),
                })
            .ForAllMembers(x=>x.Ignore());
        // Reverses the map above by reading which oneof field is set rather than testing types, so
        // the order of arms does not matter here. Continuing the example, ValueCase
        // FanucDriverStructureInfo maps the nested message back to a Dto.FanucDriverStructureInfo.
        // The DriverStructureInfo case produces a plain base DTO. Any case not listed, including
        // the protobuf None case for an empty wrapper, reaches the discard arm and throws
        // NotImplementedException.
        CreateMap<Proto.DriverStructureInfoOneOf, Dto.DriverStructureInfo>()
            .ConstructUsing((s, ctx) => s.ValueCase switch
                {
                    Proto.DriverStructureInfoOneOf.ValueOneofCase.DornierDriverStructureInfo => ctx.Mapper.Map<Dto.DornierDriverStructureInfo>(s.DornierDriverStructureInfo),
                    Proto.DriverStructureInfoOneOf.ValueOneofCase.FanucDriverStructureInfo => ctx.Mapper.Map<Dto.FanucDriverStructureInfo>(s.FanucDriverStructureInfo),
                    Proto.DriverStructureInfoOneOf.ValueOneofCase.HaasMnetDriverStructureInfo => ctx.Mapper.Map<Dto.HaasMnetDriverStructureInfo>(s.HaasMnetDriverStructureInfo),
                    Proto.DriverStructureInfoOneOf.ValueOneofCase.HaasNextGenerationDriverStructureInfo => ctx.Mapper.Map<Dto.HaasNextGenerationDriverStructureInfo>(s.HaasNextGenerationDriverStructureInfo),
                    Proto.DriverStructureInfoOneOf.ValueOneofCase.HaasSerialDriverStructureInfo => ctx.Mapper.Map<Dto.HaasSerialDriverStructureInfo>(s.HaasSerialDriverStructureInfo),
                    Proto.DriverStructureInfoOneOf.ValueOneofCase.IfmDriverStructureInfo => ctx.Mapper.Map<Dto.IfmDriverStructureInfo>(s.IfmDriverStructureInfo),
                    Proto.DriverStructureInfoOneOf.ValueOneofCase.MayerAndCieDriverStructureInfo => ctx.Mapper.Map<Dto.MayerAndCieDriverStructureInfo>(s.MayerAndCieDriverStructureInfo),
                    Proto.DriverStructureInfoOneOf.ValueOneofCase.MazakDriverStructureInfo => ctx.Mapper.Map<Dto.MazakDriverStructureInfo>(s.MazakDriverStructureInfo),
                    Proto.DriverStructureInfoOneOf.ValueOneofCase.MitsubishiDriverStructureInfo => ctx.Mapper.Map<Dto.MitsubishiDriverStructureInfo>(s.MitsubishiDriverStructureInfo),
                    Proto.DriverStructureInfoOneOf.ValueOneofCase.MtConnectDriverStructureInfo => ctx.Mapper.Map<Dto.MtConnectDriverStructureInfo>(s.MtConnectDriverStructureInfo),
                    Proto.DriverStructureInfoOneOf.ValueOneofCase.OkumaDriverStructureInfo => ctx.Mapper.Map<Dto.OkumaDriverStructureInfo>(s.OkumaDriverStructureInfo),
                    Proto.DriverStructureInfoOneOf.ValueOneofCase.OpcUaDriverStructureInfo => ctx.Mapper.Map<Dto.OpcUaDriverStructureInfo>(s.OpcUaDriverStructureInfo),
                    Proto.DriverStructureInfoOneOf.ValueOneofCase.SiemensDriverStructureInfo => ctx.Mapper.Map<Dto.SiemensDriverStructureInfo>(s.SiemensDriverStructureInfo),
                    Proto.DriverStructureInfoOneOf.ValueOneofCase.VseDriverStructureInfo => ctx.Mapper.Map<Dto.VseDriverStructureInfo>(s.VseDriverStructureInfo),
                    Proto.DriverStructureInfoOneOf.ValueOneofCase.DriverStructureInfo => ctx.Mapper.Map<Dto.DriverStructureInfo>(s.DriverStructureInfo),
                    _ => throw new NotImplementedException("Mapping OneOf->base is not supported for type: DriverStructureInfo"),
                })
            .ForAllMembers(x=>x.Ignore());

        // Only one derived type, GrpcEventTransportInfo, gets its own wrapper field. Any other
        // non-null EventTransportInfo matches `{ } t2` and is wrapped as the base message. The
        // discard arm is reached only when s is null, since `{ }` matches every non-null value.
        // ForAllMembers(Ignore) keeps AutoMapper from filling the wrapper's properties by name
        // after construction, which could overwrite the field chosen in the switch.
        CreateMap<Dto.EventTransportInfo, Proto.EventTransportInfoOneOf>()
            .ConstructUsing((s, ctx) => s switch
                {
                    Dto.GrpcEventTransportInfo t1 => new Proto.EventTransportInfoOneOf { GrpcEventTransportInfo = ctx.Mapper.Map<Proto.GrpcEventTransportInfo>(t1) },
                    { } t2 => new Proto.EventTransportInfoOneOf { EventTransportInfo = ctx.Mapper.Map<Proto.EventTransportInfo>(t2) },
                    _ => throw new NotImplementedException("Mapping 'base->OneOf' is not supported for type: EventTransportInfo"),
                })
            .ForAllMembers(x=>x.Ignore());
        // Exactly one of the two listed cases must be set on the incoming wrapper. A wrapper with
        // no field set has ValueCase None and throws instead of producing a default transport.
        CreateMap<Proto.EventTransportInfoOneOf, Dto.EventTransportInfo>()
            .ConstructUsing((s, ctx) => s.ValueCase switch
                {
                    Proto.EventTransportInfoOneOf.ValueOneofCase.EventTransportInfo => ctx.Mapper.Map<Dto.EventTransportInfo>(s.EventTransportInfo),
                    Proto.EventTransportInfoOneOf.ValueOneofCase.GrpcEventTransportInfo => ctx.Mapper.Map<Dto.GrpcEventTransportInfo>(s.GrpcEventTransportInfo),
                    _ => throw new NotImplementedException("Mapping OneOf->base is not supported for type: EventTransportInfo"),
                })
            .ForAllMembers(x=>x.Ignore());

        // StaticNodeConfig and EmptyNodeConfig are tested before the `{} t3` catch-all. Swapping
        // either one below it would make it unreachable, and C# rejects an arm that earlier arms
        // already cover.
        CreateMap<Dto.NodeConfig, Proto.NodeConfigOneOf>()
            .ConstructUsing((s, ctx) => s switch
                {
                    Dto.StaticNodeConfig t1 => new Proto.NodeConfigOneOf { StaticNodeConfig = ctx.Mapper.Map<Proto.StaticNodeConfig>(t1) },
                    Dto.EmptyNodeConfig t2 => new Proto.NodeConfigOneOf { EmptyNodeConfig = ctx.Mapper.Map<Proto.EmptyNodeConfig>(t2) },
                    {} t3 => new Proto.NodeConfigOneOf { NodeConfig = ctx.Mapper.Map<Proto.NodeConfig>(t3) },
                    _ => throw new NotImplementedException("Mapping 'base->OneOf' is not supported for type: NodeConfig"),
                })
            .ForAllMembers(x=>x.Ignore());
        // Each case calls ctx.Mapper.Map with the matching nested message. A missing map for any
        // of these pairs surfaces only when a wrapper with that case is actually mapped, not when
        // this map is created.
        CreateMap<Proto.NodeConfigOneOf, Dto.NodeConfig>()
            .ConstructUsing((s, ctx) => s.ValueCase switch
                {
                    Proto.NodeConfigOneOf.ValueOneofCase.StaticNodeConfig => ctx.Mapper.Map<Dto.StaticNodeConfig>(s.StaticNodeConfig),
                    Proto.NodeConfigOneOf.ValueOneofCase.EmptyNodeConfig => ctx.Mapper.Map<Dto.EmptyNodeConfig>(s.EmptyNodeConfig),
                    Proto.NodeConfigOneOf.ValueOneofCase.NodeConfig => ctx.Mapper.Map<Dto.NodeConfig>(s.NodeConfig),
                    _ => throw new NotImplementedException("Mapping OneOf->base is not supported for type: NodeConfig"),
                })
            .ForAllMembers(x=>x.Ignore());

        // The four rule subtypes each get their own oneof field. Any other OpcUaReadRule instance,
        // including the base type itself, is wrapped as OpcUaReadRule and keeps only what that
        // base message carries.
        CreateMap<Dto.OpcUaReadRule, Proto.OpcUaReadRuleOneOf>()
            .ConstructUsing((s, ctx) => s switch
                {
                    Dto.OpcUaReadAsComplexTypeRule t1 => new Proto.OpcUaReadRuleOneOf { OpcUaReadAsComplexTypeRule = ctx.Mapper.Map<Proto.OpcUaReadAsComplexTypeRule>(t1) },
                    Dto.OpcUaReadByScriptRule t2 => new Proto.OpcUaReadRuleOneOf { OpcUaReadByScriptRule = ctx.Mapper.Map<Proto.OpcUaReadByScriptRule>(t2) },
                    Dto.OpcUaReadBySubscriptionRule t3 => new Proto.OpcUaReadRuleOneOf { OpcUaReadBySubscriptionRule = ctx.Mapper.Map<Proto.OpcUaReadBySubscriptionRule>(t3) },
                    Dto.OpcUaReadSkipRule t4 => new Proto.OpcUaReadRuleOneOf { OpcUaReadSkipRule = ctx.Mapper.Map<Proto.OpcUaReadSkipRule>(t4) },
                    { } t5 => new Proto.OpcUaReadRuleOneOf { OpcUaReadRule = ctx.Mapper.Map<Proto.OpcUaReadRule>(t5) },
                    _ => throw new NotImplementedException("Mapping 'base->OneOf' is not supported for type: OpcUaReadRule"),
                })
            .ForAllMembers(x=>x.Ignore());
        // The type built here is chosen only by which field the sender set. A wrapper carrying
        // OpcUaReadSkipRule, for example, becomes a Dto.OpcUaReadSkipRule even if the nested
        // message is empty.
        CreateMap<Proto.OpcUaReadRuleOneOf, Dto.OpcUaReadRule>()
            .ConstructUsing((s, ctx) => s.ValueCase switch
                {
                    Proto.OpcUaReadRuleOneOf.ValueOneofCase.OpcUaReadAsComplexTypeRule => ctx.Mapper.Map<Dto.OpcUaReadAsComplexTypeRule>(s.OpcUaReadAsComplexTypeRule),
                    Proto.OpcUaReadRuleOneOf.ValueOneofCase.OpcUaReadByScriptRule => ctx.Mapper.Map<Dto.OpcUaReadByScriptRule>(s.OpcUaReadByScriptRule),
                    Proto.OpcUaReadRuleOneOf.ValueOneofCase.OpcUaReadBySubscriptionRule => ctx.Mapper.Map<Dto.OpcUaReadBySubscriptionRule>(s.OpcUaReadBySubscriptionRule),
                    Proto.OpcUaReadRuleOneOf.ValueOneofCase.OpcUaReadSkipRule => ctx.Mapper.Map<Dto.OpcUaReadSkipRule>(s.OpcUaReadSkipRule),
                    Proto.OpcUaReadRuleOneOf.ValueOneofCase.OpcUaReadRule => ctx.Mapper.Map<Dto.OpcUaReadRule>(s.OpcUaReadRule),
                    _ => throw new NotImplementedException("Mapping OneOf->base is not supported for type: OpcUaReadRule"),
                })
            .ForAllMembers(x=>x.Ignore());

        // Five download-method subtypes are matched before the `{} t6` catch-all. Since these are
        // type patterns, a class derived from one of them would match its parent's arm and be sent
        // as that parent's message.
        CreateMap<Dto.ProgramDownloadConfigExtension, Proto.ProgramDownloadConfigExtensionOneOf>()
            .ConstructUsing((s, ctx) => s switch
                {
                    Dto.ProgramDownloadByStateMachineConfig t1 => new Proto.ProgramDownloadConfigExtensionOneOf { ProgramDownloadByStateMachineConfig = ctx.Mapper.Map<Proto.ProgramDownloadByStateMachineConfig>(t1) },
                    Dto.ProgramDownloadByDorsanexTransportConfig t2 => new Proto.ProgramDownloadConfigExtensionOneOf { ProgramDownloadByDorsanexTransportConfig = ctx.Mapper.Map<Proto.ProgramDownloadByDorsanexTransportConfig>(t2) },
                    Dto.ProgramDownloadByScriptConfig t3 => new Proto.ProgramDownloadConfigExtensionOneOf { ProgramDownloadByScriptConfig = ctx.Mapper.Map<Proto.ProgramDownloadByScriptConfig>(t3) },
                    Dto.ProgramDownloadByTemporaryFileTransferConfig t4 => new Proto.ProgramDownloadConfigExtensionOneOf { ProgramDownloadByTemporaryFileTransferConfig = ctx.Mapper.Map<Proto.ProgramDownloadByTemporaryFileTransferConfig>(t4) },
                    Dto.ProgramDownloadSkipConfig t5 => new Proto.ProgramDownloadConfigExtensionOneOf { ProgramDownloadSkipConfig = ctx.Mapper.Map<Proto.ProgramDownloadSkipConfig>(t5) },
                    {} t6 => new Proto.ProgramDownloadConfigExtensionOneOf { ProgramDownloadConfigExtension = ctx.Mapper.Map<Proto.ProgramDownloadConfigExtension>(t6) },
                    _ => throw new NotImplementedException("Mapping 'base->OneOf' is not supported for type: ProgramDownloadConfigExtension"),
                })
            .ForAllMembers(x=>x.Ignore());
        // The round trip keeps the concrete type: a Dto.ProgramDownloadSkipConfig sent through the
        // map above comes back here with ValueCase ProgramDownloadSkipConfig and is rebuilt as the
        // same DTO type. An unset wrapper throws.
        CreateMap<Proto.ProgramDownloadConfigExtensionOneOf, Dto.ProgramDownloadConfigExtension>()
            .ConstructUsing((s, ctx) => s.ValueCase switch
                {
                    Proto.ProgramDownloadConfigExtensionOneOf.ValueOneofCase.ProgramDownloadByStateMachineConfig => ctx.Mapper.Map<Dto.ProgramDownloadByStateMachineConfig>(s.ProgramDownloadByStateMachineConfig),
                    Proto.ProgramDownloadConfigExtensionOneOf.ValueOneofCase.ProgramDownloadByDorsanexTransportConfig => ctx.Mapper.Map<Dto.ProgramDownloadByDorsanexTransportConfig>(s.ProgramDownloadByDorsanexTransportConfig),
                    Proto.ProgramDownloadConfigExtensionOneOf.ValueOneofCase.ProgramDownloadByScriptConfig => ctx.Mapper.Map<Dto.ProgramDownloadByScriptConfig>(s.ProgramDownloadByScriptConfig),
                    Proto.ProgramDownloadConfigExtensionOneOf.ValueOneofCase.ProgramDownloadByTemporaryFileTransferConfig => ctx.Mapper.Map<Dto.ProgramDownloadByTemporaryFileTransferConfig>(s.ProgramDownloadByTemporaryFileTransferConfig),
                    Proto.ProgramDownloadConfigExtensionOneOf.ValueOneofCase.ProgramDownloadSkipConfig => ctx.Mapper.Map<Dto.ProgramDownloadSkipConfig>(s.ProgramDownloadSkipConfig),
                    Proto.ProgramDownloadConfigExtensionOneOf.ValueOneofCase.ProgramDownloadConfigExtension => ctx.Mapper.Map<Dto.ProgramDownloadConfigExtension>(s.ProgramDownloadConfigExtension),
                    _ => throw new NotImplementedException("Mapping OneOf->base is not supported for type: ProgramDownloadConfigExtension"),
                })
            .ForAllMembers(x=>x.Ignore());

        // FanucProgramExtraInfo is the only derived type with its own field. Every other non-null
        // ProgramExtraInfo is wrapped as the base message, and a null source reaches the discard
        // arm.
        CreateMap<Dto.ProgramExtraInfo, Proto.ProgramExtraInfoOneOf>()
            .ConstructUsing((s, ctx) => s switch
                {
                    Dto.FanucProgramExtraInfo t1 => new Proto.ProgramExtraInfoOneOf { FanucProgramExtraInfo = ctx.Mapper.Map<Proto.FanucProgramExtraInfo>(t1) },
                    {} t2 => new Proto.ProgramExtraInfoOneOf { ProgramExtraInfo = ctx.Mapper.Map<Proto.ProgramExtraInfo>(t2) },
                    _ => throw new NotImplementedException("Mapping 'base->OneOf' is not supported for type: ProgramExtraInfo"),
                })
            .ForAllMembers(x=>x.Ignore());
        // The base case is listed before the Fanuc case, which is harmless because ValueCase
        // values are distinct enum members, unlike the type patterns in the forward map.
        CreateMap<Proto.ProgramExtraInfoOneOf, Dto.ProgramExtraInfo>()
            .ConstructUsing((s, ctx) => s.ValueCase switch
                {
                    Proto.ProgramExtraInfoOneOf.ValueOneofCase.ProgramExtraInfo => ctx.Mapper.Map<Dto.ProgramExtraInfo>(s.ProgramExtraInfo),
                    Proto.ProgramExtraInfoOneOf.ValueOneofCase.FanucProgramExtraInfo => ctx.Mapper.Map<Dto.FanucProgramExtraInfo>(s.FanucProgramExtraInfo),
                    _ => throw new NotImplementedException("Mapping OneOf->base is not supported for type: ProgramExtraInfo"),
                })
            .ForAllMembers(x=>x.Ignore());

        // The other parts of this profile.
        DriverConfigurationInfoMapping();
        // The ctx.Mapper.Map calls inside the wrappers run at mapping time, not at registration.
        // The maps they need can therefore be registered by these later calls without breaking the
        // wrapper maps defined above.
        ExtensionOneOfMapping();
        // These four registrations form one chained expression evaluated left to right. Each call
        // runs on the value returned by the previous one, so all four run in this fixed order.
        StateProviderBaseSettingsInfo().StateProviderInfo().StateTriggerBaseSettingsInfo().StateTriggerInfo();
        OneOfMapping();
        ValueMapping();
        ContractMessageMapping();
        SubtypeMessageMapping();
    }
}
