/*
 * Converts between the domain contract types and the gRPC proto contract types with AutoMapper,
 * and every map is declared in one profile constructor. Plain types such as persons, customers,
 * roles and settings are copied both ways by matching member names. Three polymorphic families
 * cross the wire inside oneof wrapper messages: snapshot configurations, snapshot item descriptors
 * and statefull values. On the way out, the runtime type of the object decides which single
 * wrapper field is filled; on the way back, the wrapper's ValueCase decides which concrete type is
 * built. The inner conversions run through ctx.Mapper, so they reuse whatever per-type maps the
 * same configuration holds.
 */
using System;
using Lanlafen.DORSANEX.Contracts;
using AutoMapper;
using Lanlafen.DORSANEX.Common.Device.Metadata.Badges; 
using ProtoContracts = Lanlafen.DORSANEX.Grpc.ProtoContracts;
using SnapshotConfigurationBaseInfoOneOf = Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotConfigurationBaseInfoOneOf;
using SnapshotItemDescriptorInfoOneOf = Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotItemDescriptorInfoOneOf;
using StatefullValueOneOf = Lanlafen.DORSANEX.Grpc.ProtoContracts.StatefullValueOneOf;

namespace Lanlafen.DORSANEX.Grpc.Mapping;

/// <summary>
/// AutoMapper uses the maps below only after this profile is added to a mapper configuration. The
/// nested ctx.Mapper.Map calls then run through the mapper that is performing the outer mapping.
/// </summary>
public class ProtoMappingProfile : Profile
{
    /// <summary>
    /// Picks the value for the plain SnapshotConfigurationBaseInfo variant of the outgoing wrapper.
    /// It returns null for an instance of any of the 19 listed types, and also for anything derived
    /// from them, because the `is` type pattern matches subclasses. Every other instance comes back
    /// unchanged, including a direct SnapshotConfigurationBaseInfo, and a null s gives null. For
    /// example, a FanucSnapshotConfigurationInfo yields null here, so only its Fanuc variant is
    /// filled; a bare base object yields itself and lands in the plain variant. A type given its
    /// own variant below but left off this list would also be written to the plain variant.
    /// </summary>
    private static SnapshotConfigurationBaseInfo AsPlainSnapshotConfiguration(SnapshotConfigurationBaseInfo s) =>
        s is OpcUaSnapshotConfigurationInfo or DornierSnapshotConfigurationInfo or FanucSnapshotConfigurationInfo
            or HaasMnetSnapshotConfigurationInfo or HaasNextGenerationSnapshotConfigurationInfo or HaasSerialSnapshotConfigurationInfo
            or IfmSnapshotConfigurationInfo or MayerAndCieSnapshotConfigurationInfo or MazakSnapshotConfigurationInfo
            or MitsubishiSnapshotConfigurationInfo or MtConnectSnapshotConfigurationInfo or MtConnectSubscriptionSnapshotConfigurationInfo
            or OkumaSnapshotConfigurationInfo or OkumaSubscriptionSnapshotConfigurationInfo or SiemensAdvancedRequestSnapshotConfigurationInfo
            or SiemensAdvancedSubscriptionSnapshotConfigurationInfo or SiemensOperateSnapshotConfigurationInfo
            or SiemensParameterSnapshotConfigurationInfo or VirtualSnapshotConfigurationInfo
            ? null
            : s;

    /// <summary>
    /// AutoMapper reads the maps a Profile creates in its constructor. The nested Map calls below
    /// do not resolve anything at this point. They look up the pair they need only when a mapping
    /// runs, for example domain FanucSnapshotItemDescriptorInfo to
    /// ProtoContracts.FanucSnapshotItemDescriptorInfo. A pair with no map in the configuration
    /// therefore fails only at that moment.
    /// </summary>
    public ProtoMappingProfile()
    {
        #region Badges

        // Each pair in this region maps the domain type to its ToSerializeItem counterpart and,
        // through ReverseMap, back again. With no member overrides, both directions rely on
        // AutoMapper matching member names, so a member renamed on only one side stops being
        // copied.
        CreateMap<CustomerDocument, CustomerDocumentToSerializeItem>().ReverseMap();
        CreateMap<Person, PersonToSerializeItem>().ReverseMap();
        CreateMap<Customer, CustomerToSerializeItem>().ReverseMap();
        CreateMap<Favorite, FavoriteToSerializeItem>().ReverseMap();
        CreateMap<FavoriteLight, FavoriteLightToSerializeItem>().ReverseMap();
        CreateMap<FavoriteLight2, FavoriteLight2ToSerializeItem>().ReverseMap();
        CreateMap<FavoriteRole, FavoriteRoleToSerializeItem>().ReverseMap();
        CreateMap<Role, RoleToSerializeItem>().ReverseMap();
        CreateMap<Setting, SettingToSerializeItem>().ReverseMap();
        CreateMap<TranslationString, TranslationStringToSerializeItem>().ReverseMap();

        #endregion

        // Each member receives the source cast with "as", which gives null unless the runtime type
        // is that exact type or one derived from it. Only the variant field that matches the
        // source is meant to carry a value. The plain SnapshotConfigurationBaseInfo variant is used
        // only for a source without its own variant, and null members are not assigned.
        CreateMap<SnapshotConfigurationBaseInfo, SnapshotConfigurationBaseInfoOneOf>()
            .ForMember(x => x.OpcUaSnapshotConfigurationInfo, x => x.MapFrom(static s => s as OpcUaSnapshotConfigurationInfo))
            .ForMember(x => x.DornierSnapshotConfigurationInfo, x => x.MapFrom(static s => s as DornierSnapshotConfigurationInfo))
            .ForMember(x => x.FanucSnapshotConfigurationInfo, x => x.MapFrom(static s => s as FanucSnapshotConfigurationInfo))
            .ForMember(x => x.HaasMnetSnapshotConfigurationInfo, x => x.MapFrom(static s => s as HaasMnetSnapshotConfigurationInfo))
            .ForMember(x => x.HaasNextGenerationSnapshotConfigurationInfo, x => x.MapFrom(static s => s as HaasNextGenerationSnapshotConfigurationInfo))
            .ForMember(x => x.HaasSerialSnapshotConfigurationInfo, x => x.MapFrom(static s => s as HaasSerialSnapshotConfigurationInfo))
            .ForMember(x => x.IfmSnapshotConfigurationInfo, x => x.MapFrom(static s => s as IfmSnapshotConfigurationInfo))
            .ForMember(x => x.MayerAndCieSnapshotConfigurationInfo, x => x.MapFrom(static s => s as MayerAndCieSnapshotConfigurationInfo))
            .ForMember(x => x.MazakSnapshotConfigurationInfo, x => x.MapFrom(static s => s as MazakSnapshotConfigurationInfo))
            .ForMember(x => x.MitsubishiSnapshotConfigurationInfo, x => x.MapFrom(static s => s as MitsubishiSnapshotConfigurationInfo))
            .ForMember(x => x.MtConnectSnapshotConfigurationInfo, x => x.MapFrom(static s => s as MtConnectSnapshotConfigurationInfo))
            .ForMember(x => x.MtConnectSubscriptionSnapshotConfigurationInfo, x => x.MapFrom(static s => s as MtConnectSubscriptionSnapshotConfigurationInfo))
            .ForMember(x => x.OkumaSnapshotConfigurationInfo, x => x.MapFrom(static s => s as OkumaSnapshotConfigurationInfo))
            .ForMember(x => x.OkumaSubscriptionSnapshotConfigurationInfo, x => x.MapFrom(static s => s as OkumaSubscriptionSnapshotConfigurationInfo))
            .ForMember(x => x.SiemensAdvancedRequestSnapshotConfigurationInfo, x => x.MapFrom(static s => s as SiemensAdvancedRequestSnapshotConfigurationInfo))
            .ForMember(x => x.SiemensAdvancedSubscriptionSnapshotConfigurationInfo, x => x.MapFrom(static s => s as SiemensAdvancedSubscriptionSnapshotConfigurationInfo))
            .ForMember(x => x.SiemensOperateSnapshotConfigurationInfo, x => x.MapFrom(static s => s as SiemensOperateSnapshotConfigurationInfo))
            .ForMember(x => x.SiemensParameterSnapshotConfigurationInfo, x => x.MapFrom(static s => s as SiemensParameterSnapshotConfigurationInfo))
            .ForMember(x => x.VirtualSnapshotConfigurationInfo, x => x.MapFrom(static s => s as VirtualSnapshotConfigurationInfo))
            .ForMember(x => x.SnapshotConfigurationBaseInfo, x => x.MapFrom(static s => AsPlainSnapshotConfiguration(s)))
            .ForAllMembers(static x => x.Condition(static (src, dest, srcMember) => srcMember != null))
            ;
            
        // Builds the domain object from whichever wrapper field is set. ValueCase names that
        // field, and the matching arm maps it to its concrete domain type; that object becomes the
        // result even though the destination type is the base class. For example, a wrapper whose
        // ValueCase is MazakSnapshotConfigurationInfo returns the MazakSnapshotConfigurationInfo
        // mapped from that field. A wrapper with no field set (ValueCase None) falls to the
        // discard arm and throws NotImplementedException, whose message names only the base type.
        // Ignoring all members stops AutoMapper from copying the wrapper's properties onto the
        // built object afterwards, so its values come only from the inner Map call.
        CreateMap<SnapshotConfigurationBaseInfoOneOf, SnapshotConfigurationBaseInfo>()
            .ConstructUsing(static (s, ctx) => s.ValueCase switch
            {
                SnapshotConfigurationBaseInfoOneOf.ValueOneofCase.OpcUaSnapshotConfigurationInfo => ctx.Mapper.Map<OpcUaSnapshotConfigurationInfo>(s.OpcUaSnapshotConfigurationInfo),
                SnapshotConfigurationBaseInfoOneOf.ValueOneofCase.DornierSnapshotConfigurationInfo => ctx.Mapper.Map<DornierSnapshotConfigurationInfo>(s.DornierSnapshotConfigurationInfo),
                SnapshotConfigurationBaseInfoOneOf.ValueOneofCase.FanucSnapshotConfigurationInfo => ctx.Mapper.Map<FanucSnapshotConfigurationInfo>(s.FanucSnapshotConfigurationInfo),
                SnapshotConfigurationBaseInfoOneOf.ValueOneofCase.HaasMnetSnapshotConfigurationInfo => ctx.Mapper.Map<HaasMnetSnapshotConfigurationInfo>(s.HaasMnetSnapshotConfigurationInfo),
                SnapshotConfigurationBaseInfoOneOf.ValueOneofCase.HaasNextGenerationSnapshotConfigurationInfo => ctx.Mapper.Map<HaasNextGenerationSnapshotConfigurationInfo>(s.HaasNextGenerationSnapshotConfigurationInfo),
                SnapshotConfigurationBaseInfoOneOf.ValueOneofCase.HaasSerialSnapshotConfigurationInfo => ctx.Mapper.Map<HaasSerialSnapshotConfigurationInfo>(s.HaasSerialSnapshotConfigurationInfo),
                SnapshotConfigurationBaseInfoOneOf.ValueOneofCase.IfmSnapshotConfigurationInfo => ctx.Mapper.Map<IfmSnapshotConfigurationInfo>(s.IfmSnapshotConfigurationInfo),
                SnapshotConfigurationBaseInfoOneOf.ValueOneofCase.MayerAndCieSnapshotConfigurationInfo => ctx.Mapper.Map<MayerAndCieSnapshotConfigurationInfo>(s.MayerAndCieSnapshotConfigurationInfo),
                SnapshotConfigurationBaseInfoOneOf.ValueOneofCase.MazakSnapshotConfigurationInfo => ctx.Mapper.Map<MazakSnapshotConfigurationInfo>(s.MazakSnapshotConfigurationInfo),
                SnapshotConfigurationBaseInfoOneOf.ValueOneofCase.MitsubishiSnapshotConfigurationInfo => ctx.Mapper.Map<MitsubishiSnapshotConfigurationInfo>(s.MitsubishiSnapshotConfigurationInfo),
                SnapshotConfigurationBaseInfoOneOf.ValueOneofCase.MtConnectSnapshotConfigurationInfo => ctx.Mapper.Map<MtConnectSnapshotConfigurationInfo>(s.MtConnectSnapshotConfigurationInfo),
                SnapshotConfigurationBaseInfoOneOf.ValueOneofCase.MtConnectSubscriptionSnapshotConfigurationInfo => ctx.Mapper.Map<MtConnectSubscriptionSnapshotConfigurationInfo>(s.MtConnectSubscriptionSnapshotConfigurationInfo),
                SnapshotConfigurationBaseInfoOneOf.ValueOneofCase.OkumaSnapshotConfigurationInfo => ctx.Mapper.Map<OkumaSnapshotConfigurationInfo>(s.OkumaSnapshotConfigurationInfo),
                SnapshotConfigurationBaseInfoOneOf.ValueOneofCase.OkumaSubscriptionSnapshotConfigurationInfo => ctx.Mapper.Map<OkumaSubscriptionSnapshotConfigurationInfo>(s.OkumaSubscriptionSnapshotConfigurationInfo),
                SnapshotConfigurationBaseInfoOneOf.ValueOneofCase.SiemensAdvancedRequestSnapshotConfigurationInfo => ctx.Mapper.Map<SiemensAdvancedRequestSnapshotConfigurationInfo>(s.SiemensAdvancedRequestSnapshotConfigurationInfo),
                SnapshotConfigurationBaseInfoOneOf.ValueOneofCase.SiemensAdvancedSubscriptionSnapshotConfigurationInfo => ctx.Mapper.Map<SiemensAdvancedSubscriptionSnapshotConfigurationInfo>(s.SiemensAdvancedSubscriptionSnapshotConfigurationInfo),
                SnapshotConfigurationBaseInfoOneOf.ValueOneofCase.SiemensOperateSnapshotConfigurationInfo => ctx.Mapper.Map<SiemensOperateSnapshotConfigurationInfo>(s.SiemensOperateSnapshotConfigurationInfo),
                SnapshotConfigurationBaseInfoOneOf.ValueOneofCase.SiemensParameterSnapshotConfigurationInfo => ctx.Mapper.Map<SiemensParameterSnapshotConfigurationInfo>(s.SiemensParameterSnapshotConfigurationInfo),
                SnapshotConfigurationBaseInfoOneOf.ValueOneofCase.VirtualSnapshotConfigurationInfo => ctx.Mapper.Map<VirtualSnapshotConfigurationInfo>(s.VirtualSnapshotConfigurationInfo),
                SnapshotConfigurationBaseInfoOneOf.ValueOneofCase.SnapshotConfigurationBaseInfo => ctx.Mapper.Map<SnapshotConfigurationBaseInfo>(s.SnapshotConfigurationBaseInfo),
                _ => throw new NotImplementedException("Mapping OneOf->base is not supported for type: " + nameof(SnapshotConfigurationBaseInfo))
            })
            .ForAllMembers(static x => x.Ignore());
            
        // Wraps a descriptor by its runtime type. The first arm whose type pattern matches builds
        // a wrapper with exactly that field set, which makes ValueCase name it. Arms are tested
        // top to bottom, so a type must come before any type it derives from. The compiler rejects
        // any arm already covered by an earlier one, including anything placed after the
        // SnapshotItemDescriptorInfo arm. That arm catches every other non-null subtype and sends
        // it as the plain base message, carrying only what that map copies. The discard arm is
        // reached only for a null s. Ignoring all members keeps the wrapper limited to the one
        // field set here.
        CreateMap<SnapshotItemDescriptorInfo, SnapshotItemDescriptorInfoOneOf>()
            .ConstructUsing(static (s, ctx) => s switch
            {
                
                SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo e => new SnapshotItemDescriptorInfoOneOf
                {
                    SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo =
                        ctx.Mapper.Map<ProtoContracts.SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo>(e)
                },
                DockSnapshotItemDescriptorInfo e => new SnapshotItemDescriptorInfoOneOf
                {
                    DockSnapshotItemDescriptorInfo =
                        ctx.Mapper.Map<ProtoContracts.DockSnapshotItemDescriptorInfo>(e)
                },
                DornierSnapshotItemDescriptorInfo e => new SnapshotItemDescriptorInfoOneOf
                {
                    DornierSnapshotItemDescriptorInfo =
                        ctx.Mapper.Map<ProtoContracts.DornierSnapshotItemDescriptorInfo>(e)
                },
                FanucSnapshotItemDescriptorInfo e => new SnapshotItemDescriptorInfoOneOf
                {
                    FanucSnapshotItemDescriptorInfo =
                        ctx.Mapper.Map<ProtoContracts.FanucSnapshotItemDescriptorInfo>(e)
                },
                HaasMnetSnapshotItemDescriptorInfo e => new SnapshotItemDescriptorInfoOneOf
                {
                    HaasMnetSnapshotItemDescriptorInfo =
                        ctx.Mapper.Map<ProtoContracts.HaasMnetSnapshotItemDescriptorInfo>(e)
                },
                HaasNextGenerationSnapshotItemDescriptorInfo e => new SnapshotItemDescriptorInfoOneOf
                {
                    HaasNextGenerationSnapshotItemDescriptorInfo =
                        ctx.Mapper.Map<ProtoContracts.HaasNextGenerationSnapshotItemDescriptorInfo>(e)
                },
                HaasSerialSnapshotItemDescriptorInfo e => new SnapshotItemDescriptorInfoOneOf
                {
                    HaasSerialSnapshotItemDescriptorInfo =
                        ctx.Mapper.Map<ProtoContracts.HaasSerialSnapshotItemDescriptorInfo>(e)
                },
                IfmSnapshotItemDescriptorInfo e => new SnapshotItemDescriptorInfoOneOf
                {
                    IfmSnapshotItemDescriptorInfo =
                        ctx.Mapper.Map<ProtoContracts.IfmSnapshotItemDescriptorInfo>(e)
                },
                MayerAndCieSnapshotItemDescriptorInfo e => new SnapshotItemDescriptorInfoOneOf
                {
                    MayerAndCieSnapshotItemDescriptorInfo =
                        ctx.Mapper.Map<ProtoContracts.MayerAndCieSnapshotItemDescriptorInfo>(e)
                },
                MazakSnapshotItemDescriptorInfo e => new SnapshotItemDescriptorInfoOneOf
                {
                    MazakSnapshotItemDescriptorInfo =
                        ctx.Mapper.Map<ProtoContracts.MazakSnapshotItemDescriptorInfo>(e)
                },
                MitsubishiSnapshotItemDescriptorInfo e => new SnapshotItemDescriptorInfoOneOf
                {
                    MitsubishiSnapshotItemDescriptorInfo =
                        ctx.Mapper.Map<ProtoContracts.MitsubishiSnapshotItemDescriptorInfo>(e)
                },
                MtConnectSnapshotItemDescriptorInfo e => new SnapshotItemDescriptorInfoOneOf
                {
                    MtConnectSnapshotItemDescriptorInfo =
                        ctx.Mapper.Map<ProtoContracts.MtConnectSnapshotItemDescriptorInfo>(e)
                },
                OkumaSnapshotItemDescriptorInfo e => new SnapshotItemDescriptorInfoOneOf
                {
                    OkumaSnapshotItemDescriptorInfo =
                        ctx.Mapper.Map<ProtoContracts.OkumaSnapshotItemDescriptorInfo>(e)
                },
                OpcUaSnapshotItemDescriptorInfo e => new SnapshotItemDescriptorInfoOneOf
                {
                    OpcUaSnapshotItemDescriptorInfo =
                        ctx.Mapper.Map<ProtoContracts.OpcUaSnapshotItemDescriptorInfo>(e)
                },
                SiemensAdvancedSnapshotItemDescriptorInfo e => new SnapshotItemDescriptorInfoOneOf
                {
                    SiemensAdvancedSnapshotItemDescriptorInfo =
                        ctx.Mapper.Map<ProtoContracts.SiemensAdvancedSnapshotItemDescriptorInfo>(e)
                },
                SiemensOperateSnapshotItemDescriptorInfo e => new SnapshotItemDescriptorInfoOneOf
                {
                    SiemensOperateSnapshotItemDescriptorInfo =
                        ctx.Mapper.Map<ProtoContracts.SiemensOperateSnapshotItemDescriptorInfo>(e)
                },
                
                //other descendants
                SnapshotItemDescriptorInfo e => new SnapshotItemDescriptorInfoOneOf
                {
                    SnapshotItemDescriptorInfo = ctx.Mapper.Map<ProtoContracts.SnapshotItemDescriptorInfo>(e)
                },
                _ => throw new NotImplementedException("Mapping 'base->OneOf' is not supported for type: " + nameof(SnapshotItemDescriptorInfo)),
            })
            .ForAllMembers(static x => x.Ignore());
        // Reverse of the map above. ValueCase selects the set field, and the arm maps it to the
        // concrete domain type, returned as the base type. For example, ValueCase
        // DockSnapshotItemDescriptorInfo yields a DockSnapshotItemDescriptorInfo built from the
        // Dock field. A plain SnapshotItemDescriptorInfo field comes back as the base domain type,
        // so a subtype that left through the base arm above returns without its own type. A
        // wrapper with nothing set (ValueCase None) throws NotImplementedException. Ignoring all
        // members leaves the constructed object as the only source of values.
        CreateMap<SnapshotItemDescriptorInfoOneOf, SnapshotItemDescriptorInfo>()
            .ConstructUsing(static (s, ctx) => s.ValueCase switch
            {
                SnapshotItemDescriptorInfoOneOf.ValueOneofCase.SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo =>
                    ctx.Mapper.Map<SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo>(s.SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo),
                SnapshotItemDescriptorInfoOneOf.ValueOneofCase.DockSnapshotItemDescriptorInfo =>
                    ctx.Mapper.Map<DockSnapshotItemDescriptorInfo>(s.DockSnapshotItemDescriptorInfo),
                SnapshotItemDescriptorInfoOneOf.ValueOneofCase.DornierSnapshotItemDescriptorInfo =>
                    ctx.Mapper.Map<DornierSnapshotItemDescriptorInfo>(s.DornierSnapshotItemDescriptorInfo),
                SnapshotItemDescriptorInfoOneOf.ValueOneofCase.FanucSnapshotItemDescriptorInfo =>
                    ctx.Mapper.Map<FanucSnapshotItemDescriptorInfo>(s.FanucSnapshotItemDescriptorInfo),
                SnapshotItemDescriptorInfoOneOf.ValueOneofCase.HaasMnetSnapshotItemDescriptorInfo =>
                    ctx.Mapper.Map<HaasMnetSnapshotItemDescriptorInfo>(s.HaasMnetSnapshotItemDescriptorInfo),
                SnapshotItemDescriptorInfoOneOf.ValueOneofCase.HaasNextGenerationSnapshotItemDescriptorInfo =>
                    ctx.Mapper.Map<HaasNextGenerationSnapshotItemDescriptorInfo>(s.HaasNextGenerationSnapshotItemDescriptorInfo),
                SnapshotItemDescriptorInfoOneOf.ValueOneofCase.HaasSerialSnapshotItemDescriptorInfo =>
                    ctx.Mapper.Map<HaasSerialSnapshotItemDescriptorInfo>(s.HaasSerialSnapshotItemDescriptorInfo),
                SnapshotItemDescriptorInfoOneOf.ValueOneofCase.IfmSnapshotItemDescriptorInfo =>
                    ctx.Mapper.Map<IfmSnapshotItemDescriptorInfo>(s.IfmSnapshotItemDescriptorInfo),
                SnapshotItemDescriptorInfoOneOf.ValueOneofCase.MayerAndCieSnapshotItemDescriptorInfo =>
                    ctx.Mapper.Map<MayerAndCieSnapshotItemDescriptorInfo>(s.MayerAndCieSnapshotItemDescriptorInfo),
                SnapshotItemDescriptorInfoOneOf.ValueOneofCase.MazakSnapshotItemDescriptorInfo =>
                    ctx.Mapper.Map<MazakSnapshotItemDescriptorInfo>(s.MazakSnapshotItemDescriptorInfo),
                SnapshotItemDescriptorInfoOneOf.ValueOneofCase.MitsubishiSnapshotItemDescriptorInfo =>
                    ctx.Mapper.Map<MitsubishiSnapshotItemDescriptorInfo>(s.MitsubishiSnapshotItemDescriptorInfo),
                SnapshotItemDescriptorInfoOneOf.ValueOneofCase.MtConnectSnapshotItemDescriptorInfo =>
                    ctx.Mapper.Map<MtConnectSnapshotItemDescriptorInfo>(s.MtConnectSnapshotItemDescriptorInfo),
                SnapshotItemDescriptorInfoOneOf.ValueOneofCase.OkumaSnapshotItemDescriptorInfo =>
                    ctx.Mapper.Map<OkumaSnapshotItemDescriptorInfo>(s.OkumaSnapshotItemDescriptorInfo),
                SnapshotItemDescriptorInfoOneOf.ValueOneofCase.OpcUaSnapshotItemDescriptorInfo =>
                    ctx.Mapper.Map<OpcUaSnapshotItemDescriptorInfo>(s.OpcUaSnapshotItemDescriptorInfo),
                SnapshotItemDescriptorInfoOneOf.ValueOneofCase.SiemensAdvancedSnapshotItemDescriptorInfo =>
                    ctx.Mapper.Map<SiemensAdvancedSnapshotItemDescriptorInfo>(s.SiemensAdvancedSnapshotItemDescriptorInfo),
                SnapshotItemDescriptorInfoOneOf.ValueOneofCase.SiemensOperateSnapshotItemDescriptorInfo =>
                    ctx.Mapper.Map<SiemensOperateSnapshotItemDescriptorInfo>(s.SiemensOperateSnapshotItemDescriptorInfo),

                //other descendants
                SnapshotItemDescriptorInfoOneOf.ValueOneofCase.SnapshotItemDescriptorInfo =>
                    ctx.Mapper.Map<SnapshotItemDescriptorInfo>(s.SnapshotItemDescriptorInfo),
                
                _ => throw new NotImplementedException("Mapping OneOf->base is not supported for type: " + nameof(SnapshotItemDescriptorInfo))
                
            })
            .ForAllMembers(static x => x.Ignore());
            
        // Applies the same scheme to values. A BadStatefullValue goes into the BadStatefullValue
        // field. Every other non-null StatefullValue, including any other subtype, goes into the
        // plain StatefullValue field. Because the StatefullValue arm matches every non-null value,
        // the compiler rejects any type arm placed after it, and only a null s reaches the discard
        // arm. The object initializer sets one field, so the wrapper's ValueCase names it, and
        // ignoring all members stops AutoMapper from adding anything else.
        CreateMap<StatefullValue, StatefullValueOneOf>()
            .ConstructUsing(static (s, ctx) => s switch
            {
                BadStatefullValue e => new StatefullValueOneOf {BadStatefullValue = ctx.Mapper.Map<ProtoContracts.BadStatefullValue>(e)},
                 //other descendants
                StatefullValue e => new StatefullValueOneOf {StatefullValue = ctx.Mapper.Map<ProtoContracts.StatefullValue>(e)},
                _ => throw new NotImplementedException("Mapping 'base->OneOf' is not supported for type: " + nameof(StatefullValue)),
            })
            .ForAllMembers(static x => x.Ignore());
            
        // ValueCase BadStatefullValue yields a BadStatefullValue mapped from that field, and
        // ValueCase StatefullValue yields the base domain type. A wrapper with neither set
        // (ValueCase None) throws NotImplementedException from the discard arm.
        CreateMap<StatefullValueOneOf, StatefullValue>()
            .ConstructUsing(static (s, ctx) => s.ValueCase switch
            {
                StatefullValueOneOf.ValueOneofCase.BadStatefullValue => 
                    ctx.Mapper.Map<BadStatefullValue>(s.BadStatefullValue),

                //other descendants
                StatefullValueOneOf.ValueOneofCase.StatefullValue => 
                    ctx.Mapper.Map<StatefullValue>(s.StatefullValue),
                
                _ => throw new NotImplementedException("Mapping OneOf->base is not supported for type: " + nameof(StatefullValue))
                
            });
    }
}
