/*
 * Converts the domain's polymorphic configuration and snapshot types into protobuf oneof wrapper
 * messages and back, so a gRPC message can carry one concrete subtype at a time. Each outbound
 * converter tests the runtime type of the source in order, builds a fresh wrapper and sets only
 * the matching field, handing that variant's own fields to a further ctx.Mapper call. Each inbound
 * converter reads the wrapper's ValueCase and maps only the populated field back to its domain
 * subclass. The maps exist only once ExtensionOneOfMapping has run on this profile.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using AutoMapper;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.Grpc.Mapping
{
    public partial class ProtoMappingProfile : Profile
    {
        [SuppressMessage("ReSharper", "UnusedType.Local", Justification = "Done by design.")]
        private void ExtensionOneOfMapping()
        {
            #region OneOf Mappings
            // The type switch puts exactly one variant into the oneof. Only
            // ProgramRenameSkipConfig is accepted. Any other subclass, or a null source,
            // reaches the discard arm and throws, because a null never matches a type pattern.
            CreateMap<ProgramRenameConfigExtension, ProtoContracts.ProgramRenameConfigExtensionOneOf>()
                .ForMember(x=>x.ValueCase, x=>x.Ignore())
                .ConvertUsing((s, _, ctx) => s switch {
                    ProgramRenameSkipConfig cfg => new ProtoContracts.ProgramRenameConfigExtensionOneOf {
                        ProgramRenameSkipConfig = ctx.Mapper.Map<ProtoContracts.ProgramRenameSkipConfig>(cfg)
                    },
                    _ => throw new NotImplementedException($"Mapping 'base->OneOf' is not supported for type: {nameof(ProgramRenameConfigExtension)}")
                });
            // ConvertUsing builds the whole result.
            CreateMap<ProtoContracts.ProgramRenameConfigExtensionOneOf, ProgramRenameConfigExtension>()
                .ConvertUsing((s, _, ctx) => s.ValueCase switch {
                    ProtoContracts.ProgramRenameConfigExtensionOneOf.ValueOneofCase.ProgramRenameSkipConfig =>
                        ctx.Mapper.Map<ProgramRenameSkipConfig>(s.ProgramRenameSkipConfig),
                    _ => throw new NotImplementedException($"Mapping OneOf->base is not supported for type: {nameof(ProgramRenameConfigExtension)}")
                });

            // ConvertUsing takes over the whole conversion, so the wrapper's properties, ValueCase
            // included, are never matched by name.
            var transformToOneOf = CreateMap<ProgramTransformConfigExtension, ProtoContracts.ProgramTransformConfigExtensionOneOf>();
            // Arms are tried top to bottom and the first matching type wins. For a
            // ProgramTransformSkipConfig, both script arms fail and the skip arm matches, so the
            // new wrapper has only ProgramTransformSkipConfig set and its ValueCase reports that
            // case. The base-type arm comes last and catches any non-null instance not matched
            // above, whether a plain ProgramTransformConfigExtension or an unlisted subclass. The
            // discard arm therefore throws only for a null source. Moving the base arm up would
            // make the later arms unreachable, which the compiler rejects.
            transformToOneOf.ConvertUsing((s, _, ctx) => s switch {
                    ProgramRenameByScriptConfig c => new ProtoContracts.ProgramTransformConfigExtensionOneOf {
                        ProgramRenameByScriptConfig = ctx.Mapper.Map<ProtoContracts.ProgramRenameByScriptConfig>(c) },
                    ProgramTransformByScriptConfig c => new ProtoContracts.ProgramTransformConfigExtensionOneOf {
                        ProgramTransformByScriptConfig = ctx.Mapper.Map<ProtoContracts.ProgramTransformByScriptConfig>(c) },
                    ProgramTransformSkipConfig c => new ProtoContracts.ProgramTransformConfigExtensionOneOf() {
                        ProgramTransformSkipConfig = ctx.Mapper.Map<ProtoContracts.ProgramTransformSkipConfig>(c) },
                    ProgramTransformConfigExtension c => new ProtoContracts.ProgramTransformConfigExtensionOneOf() {
                        ProgramTransformConfigExtension = ctx.Mapper.Map<ProtoContracts.ProgramTransformConfigExtension>(c) },
                    _ => throw new NotImplementedException($"Mapping 'base->OneOf' is not supported for type: {nameof(ProgramTransformConfigExtension)}"),
                });
            // Inbound counterpart of the transform map. The concrete subtype survives a round trip
            // because the variant chosen on the way out is the one ValueCase reports on the way
            // back.
            var transformFromOneOf = CreateMap<ProtoContracts.ProgramTransformConfigExtensionOneOf, ProgramTransformConfigExtension>();
            // A wrapper with no field set has ValueCase None, which matches no named arm and
            // throws NotImplementedException, so an empty oneof is rejected rather than turned
            // into null or a default config. Each arm asks ctx.Mapper for the concrete domain
            // type, for example Map<ProgramTransformSkipConfig>, so that map must be configured in
            // the same mapper or the call fails.
            transformFromOneOf.ConvertUsing((s, _, ctx) => s.ValueCase switch {
                    ProtoContracts.ProgramTransformConfigExtensionOneOf.ValueOneofCase.ProgramRenameByScriptConfig =>
                        ctx.Mapper.Map<ProgramRenameByScriptConfig>(s.ProgramRenameByScriptConfig),
                    ProtoContracts.ProgramTransformConfigExtensionOneOf.ValueOneofCase.ProgramTransformByScriptConfig =>
                        ctx.Mapper.Map<ProgramTransformByScriptConfig>(s.ProgramTransformByScriptConfig),
                    ProtoContracts.ProgramTransformConfigExtensionOneOf.ValueOneofCase.ProgramTransformSkipConfig =>
                        ctx.Mapper.Map<ProgramTransformSkipConfig>(s.ProgramTransformSkipConfig),
                    ProtoContracts.ProgramTransformConfigExtensionOneOf.ValueOneofCase.ProgramTransformConfigExtension =>
                        ctx.Mapper.Map<ProgramTransformConfigExtension>(s.ProgramTransformConfigExtension),
                    _ => throw new NotImplementedException($"Mapping OneOf->base is not supported for type: {nameof(ProgramTransformConfigExtension)}")
                });

            // Upload configuration follows the same pattern: three specific variants and the base
            // type, each with its own field in the oneof wrapper.
            var uploadToOneOf = CreateMap<ProgramUploadConfigExtension, ProtoContracts.ProgramUploadConfigExtensionOneOf>();
            // ProgramUploadByStateMachineConfig is tested first, then the script and skip
            // variants, then the base type, which catches every other non-null instance. The
            // discard arm is therefore reached only for a null source, and its message names the
            // base type because no runtime type exists.
            uploadToOneOf.ConvertUsing((s, _, ctx) => s switch {
                    ProgramUploadByStateMachineConfig c => new ProtoContracts.ProgramUploadConfigExtensionOneOf() {
                        ProgramUploadByStateMachineConfig = ctx.Mapper.Map<ProtoContracts.ProgramUploadByStateMachineConfig>(c) },
                    ProgramUploadByScriptConfig c => new ProtoContracts.ProgramUploadConfigExtensionOneOf() {
                        ProgramUploadByScriptConfig = ctx.Mapper.Map<ProtoContracts.ProgramUploadByScriptConfig>(c) },
                    ProgramUploadSkipConfig c => new ProtoContracts.ProgramUploadConfigExtensionOneOf() {
                        ProgramUploadSkipConfig = ctx.Mapper.Map<ProtoContracts.ProgramUploadSkipConfig>(c) },
                    ProgramUploadConfigExtension c => new ProtoContracts.ProgramUploadConfigExtensionOneOf() {
                        ProgramUploadConfigExtension = ctx.Mapper.Map<ProtoContracts.ProgramUploadConfigExtension>(c) },
                    _ => throw new NotImplementedException($"Mapping 'base->OneOf' is not supported for type: {nameof(ProgramUploadConfigExtension)}"),
                });
            // The domain type returned depends on ValueCase alone, since a oneof holds one field
            // at a time.
            var uploadFromOneOf = CreateMap<ProtoContracts.ProgramUploadConfigExtensionOneOf, ProgramUploadConfigExtension>();
            // Example: a wrapper whose ProgramUploadByScriptConfig was set reports that case, so
            // the second arm returns a ProgramUploadByScriptConfig built by ctx.Mapper. An unset
            // wrapper has ValueCase None, falls to the discard arm and throws.
            uploadFromOneOf.ConvertUsing((s, _, ctx) => s.ValueCase switch {
                    ProtoContracts.ProgramUploadConfigExtensionOneOf.ValueOneofCase.ProgramUploadByStateMachineConfig =>
                        ctx.Mapper.Map<ProgramUploadByStateMachineConfig>(s.ProgramUploadByStateMachineConfig),
                    ProtoContracts.ProgramUploadConfigExtensionOneOf.ValueOneofCase.ProgramUploadByScriptConfig =>
                        ctx.Mapper.Map<ProgramUploadByScriptConfig>(s.ProgramUploadByScriptConfig),
                    ProtoContracts.ProgramUploadConfigExtensionOneOf.ValueOneofCase.ProgramUploadSkipConfig =>
                        ctx.Mapper.Map<ProgramUploadSkipConfig>(s.ProgramUploadSkipConfig),
                    ProtoContracts.ProgramUploadConfigExtensionOneOf.ValueOneofCase.ProgramUploadConfigExtension =>
                        ctx.Mapper.Map<ProgramUploadConfigExtension>(s.ProgramUploadConfigExtension),
                    _ => throw new NotImplementedException($"Mapping OneOf->base is not supported for type: {nameof(ProgramUploadConfigExtension)}")
                });

            // Available-item info for snapshots: the vendor-specific subclasses get their own
            // wrapper fields, and everything else travels as the base SnapshotAvailableItemInfo
            // message.
            var availableItemToOneOf = CreateMap<SnapshotAvailableItemInfo, ProtoContracts.SnapshotAvailableItemInfoOneOf>();
            // Because the first match wins, the MtConnect, Okuma and Siemens arms must stay ahead
            // of the base arm. A subclass with no arm of its own still maps without error. It
            // lands in the base field and is read back through the base arm of the inbound map.
            availableItemToOneOf.ConvertUsing((s, _, ctx) => s switch {
                    MtConnectSnapshotAvailableItemInfo c => new ProtoContracts.SnapshotAvailableItemInfoOneOf {
                        MtConnectSnapshotAvailableItemInfo = ctx.Mapper.Map<ProtoContracts.MtConnectSnapshotAvailableItemInfo>(c) },
                    OkumaSnapshotAvailableItemInfo c => new ProtoContracts.SnapshotAvailableItemInfoOneOf() {
                        OkumaSnapshotAvailableItemInfo = ctx.Mapper.Map<ProtoContracts.OkumaSnapshotAvailableItemInfo>(c)},
                    SiemensSnapshotAvailableItemInfo c => new ProtoContracts.SnapshotAvailableItemInfoOneOf() {
                        SiemensSnapshotAvailableItemInfo = ctx.Mapper.Map<ProtoContracts.SiemensSnapshotAvailableItemInfo>(c)},
                    SnapshotAvailableItemInfo c => new ProtoContracts.SnapshotAvailableItemInfoOneOf() {
                        SnapshotAvailableItemInfo = ctx.Mapper.Map<ProtoContracts.SnapshotAvailableItemInfo>(c)},
                    _ => throw new NotImplementedException($"Mapping 'base->OneOf' is not supported for type: {nameof(SnapshotAvailableItemInfo)}"),
                });
            // Each ValueCase name matches a wrapper field one to one, so the case read here is
            // exactly the field set on the outbound side.
            var availableItemFromOneOf = CreateMap<ProtoContracts.SnapshotAvailableItemInfoOneOf, SnapshotAvailableItemInfo>();
            // Each named case maps its field to the domain class of the same name, and the last
            // named case yields the base type itself. An unset wrapper throws, so an empty
            // SnapshotAvailableItemInfoOneOf must not reach this map.
            availableItemFromOneOf.ConvertUsing((s, _, ctx) => s.ValueCase switch {
                    ProtoContracts.SnapshotAvailableItemInfoOneOf.ValueOneofCase.MtConnectSnapshotAvailableItemInfo =>
                        ctx.Mapper.Map<MtConnectSnapshotAvailableItemInfo>(s.MtConnectSnapshotAvailableItemInfo),
                    ProtoContracts.SnapshotAvailableItemInfoOneOf.ValueOneofCase.OkumaSnapshotAvailableItemInfo =>
                        ctx.Mapper.Map<OkumaSnapshotAvailableItemInfo>(s.OkumaSnapshotAvailableItemInfo),
                    ProtoContracts.SnapshotAvailableItemInfoOneOf.ValueOneofCase.SiemensSnapshotAvailableItemInfo =>
                        ctx.Mapper.Map<SiemensSnapshotAvailableItemInfo>(s.SiemensSnapshotAvailableItemInfo),
                    ProtoContracts.SnapshotAvailableItemInfoOneOf.ValueOneofCase.SnapshotAvailableItemInfo =>
                        ctx.Mapper.Map<SnapshotAvailableItemInfo>(s.SnapshotAvailableItemInfo),
                    _ => throw new NotImplementedException($"Mapping OneOf->base is not supported for type: {nameof(SnapshotAvailableItemInfo)}")
                });

            // Snapshot configuration has the widest oneof: one wrapper field for each subclass
            // listed below plus one for the base type.
            var snapshotConfigurationToOneOf = CreateMap<SnapshotConfigurationBaseInfo, ProtoContracts.SnapshotConfigurationBaseInfoOneOf>();
            // Arms are checked in order, so if one listed class derives from another, the derived
            // class must stay above it or the compiler reports the later arm as unreachable.
            // Example: an OkumaSubscriptionSnapshotConfigurationInfo fails every arm before its
            // own and is wrapped with only that field set. The base arm takes every other non-null
            // instance, so the discard arm throws only for null. A new variant needs its own arm
            // above the base arm, a matching proto field and a map for it.
            snapshotConfigurationToOneOf.ConvertUsing((s, _, ctx) => s switch {
                    OpcUaSnapshotConfigurationInfo c => new ProtoContracts.SnapshotConfigurationBaseInfoOneOf() {
                        OpcUaSnapshotConfigurationInfo = ctx.Mapper.Map<ProtoContracts.OpcUaSnapshotConfigurationInfo>(c) },
                    DornierSnapshotConfigurationInfo c => new ProtoContracts.SnapshotConfigurationBaseInfoOneOf() {
                        DornierSnapshotConfigurationInfo = ctx.Mapper.Map<ProtoContracts.DornierSnapshotConfigurationInfo>(c)},
                    FanucSnapshotConfigurationInfo c => new ProtoContracts.SnapshotConfigurationBaseInfoOneOf() {
                        FanucSnapshotConfigurationInfo = ctx.Mapper.Map<ProtoContracts.FanucSnapshotConfigurationInfo>(c)},
                    HaasMnetSnapshotConfigurationInfo c => new ProtoContracts.SnapshotConfigurationBaseInfoOneOf() {
                        HaasMnetSnapshotConfigurationInfo = ctx.Mapper.Map<ProtoContracts.HaasMnetSnapshotConfigurationInfo>(c) },
                    HaasNextGenerationSnapshotConfigurationInfo c => new ProtoContracts.SnapshotConfigurationBaseInfoOneOf() {
                        HaasNextGenerationSnapshotConfigurationInfo = ctx.Mapper.Map<ProtoContracts.HaasNextGenerationSnapshotConfigurationInfo>(c)},
                    HaasSerialSnapshotConfigurationInfo c => new ProtoContracts.SnapshotConfigurationBaseInfoOneOf() {
                        HaasSerialSnapshotConfigurationInfo = ctx.Mapper.Map<ProtoContracts.HaasSerialSnapshotConfigurationInfo>(c)},
                    IfmSnapshotConfigurationInfo c => new ProtoContracts.SnapshotConfigurationBaseInfoOneOf() {
                        IfmSnapshotConfigurationInfo = ctx.Mapper.Map<ProtoContracts.IfmSnapshotConfigurationInfo>(c)},
                    MayerAndCieSnapshotConfigurationInfo c => new ProtoContracts.SnapshotConfigurationBaseInfoOneOf() {
                        MayerAndCieSnapshotConfigurationInfo = ctx.Mapper.Map<ProtoContracts.MayerAndCieSnapshotConfigurationInfo>(c)},
                    MazakSnapshotConfigurationInfo c => new ProtoContracts.SnapshotConfigurationBaseInfoOneOf() {
                        MazakSnapshotConfigurationInfo = ctx.Mapper.Map<ProtoContracts.MazakSnapshotConfigurationInfo>(c)},
                    MitsubishiSnapshotConfigurationInfo c => new ProtoContracts.SnapshotConfigurationBaseInfoOneOf() {
                        MitsubishiSnapshotConfigurationInfo = ctx.Mapper.Map<ProtoContracts.MitsubishiSnapshotConfigurationInfo>(c) },
                    MtConnectSnapshotConfigurationInfo c => new ProtoContracts.SnapshotConfigurationBaseInfoOneOf() {
                        MtConnectSnapshotConfigurationInfo = ctx.Mapper.Map<ProtoContracts.MtConnectSnapshotConfigurationInfo>(c) },
                    MtConnectSubscriptionSnapshotConfigurationInfo c => new ProtoContracts.SnapshotConfigurationBaseInfoOneOf() {
                        MtConnectSubscriptionSnapshotConfigurationInfo = ctx.Mapper.Map<ProtoContracts.MtConnectSubscriptionSnapshotConfigurationInfo>(c) },
                    OkumaSnapshotConfigurationInfo c => new ProtoContracts.SnapshotConfigurationBaseInfoOneOf() {
                        OkumaSnapshotConfigurationInfo = ctx.Mapper.Map<ProtoContracts.OkumaSnapshotConfigurationInfo>(c)},
                    OkumaSubscriptionSnapshotConfigurationInfo c => new ProtoContracts.SnapshotConfigurationBaseInfoOneOf() {
                        OkumaSubscriptionSnapshotConfigurationInfo = ctx.Mapper.Map<ProtoContracts.OkumaSubscriptionSnapshotConfigurationInfo>(c) },
                    SiemensAdvancedRequestSnapshotConfigurationInfo c => new ProtoContracts.SnapshotConfigurationBaseInfoOneOf() {
                        SiemensAdvancedRequestSnapshotConfigurationInfo = ctx.Mapper.Map<ProtoContracts.SiemensAdvancedRequestSnapshotConfigurationInfo>(c) },
                    SiemensAdvancedSubscriptionSnapshotConfigurationInfo c => new ProtoContracts.SnapshotConfigurationBaseInfoOneOf() {
                        SiemensAdvancedSubscriptionSnapshotConfigurationInfo = ctx.Mapper.Map<ProtoContracts.SiemensAdvancedSubscriptionSnapshotConfigurationInfo>(c) },
                    SiemensOperateSnapshotConfigurationInfo c => new ProtoContracts.SnapshotConfigurationBaseInfoOneOf() {
                        SiemensOperateSnapshotConfigurationInfo = ctx.Mapper.Map<ProtoContracts.SiemensOperateSnapshotConfigurationInfo>(c) },
                    SiemensParameterSnapshotConfigurationInfo c => new ProtoContracts.SnapshotConfigurationBaseInfoOneOf() {
                        SiemensParameterSnapshotConfigurationInfo = ctx.Mapper.Map<ProtoContracts.SiemensParameterSnapshotConfigurationInfo>(c) },
                    VirtualSnapshotConfigurationInfo c => new ProtoContracts.SnapshotConfigurationBaseInfoOneOf() {
                        VirtualSnapshotConfigurationInfo = ctx.Mapper.Map<ProtoContracts.VirtualSnapshotConfigurationInfo>(c)},
                    SnapshotConfigurationBaseInfo c => new ProtoContracts.SnapshotConfigurationBaseInfoOneOf() {
                        SnapshotConfigurationBaseInfo = ctx.Mapper.Map<ProtoContracts.SnapshotConfigurationBaseInfo>(c)},
                    _ => throw new NotImplementedException($"Mapping 'base->OneOf' is not supported for type: {nameof(SnapshotConfigurationBaseInfo)}"),
                });
            #endregion
        }
    }
}
