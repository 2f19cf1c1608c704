/*
 * Registers AutoMapper maps between contract snapshot configuration and item descriptor types and
 * their gRPC proto messages, as one part of a partial profile. Outbound maps fill each proto
 * message's Base field by mapping the whole source object into it, so the shared fields travel
 * nested. Inbound maps start from the shared proto base message and ignore members that it has no
 * counterpart for. Both methods only register maps, so they take effect only when called while the
 * profile is being configured.
 */
using AutoMapper;
using Lanlafen.DORSANEX.Contracts;
using Proto = Lanlafen.DORSANEX.Grpc.ProtoContracts;

namespace Lanlafen.DORSANEX.Grpc.Mapping;

public partial class ProtoMappingProfile : Profile
{
  #region Constructors, initializers

  /// <summary>
  /// Each outbound map is paired with an inbound map built from the base message. Ignoring the
  /// members only the subtype has keeps AutoMapper's configuration validation from reporting them
  /// as unmapped destination members.
  /// </summary>
  private void ConfigureSnapshotConfigurationMapping()
  {
    // MapFrom(y => y) hands the source object itself to Base, so the configuration needs a map
    // from this type to Base's type to fill it.
    CreateMap<SiemensOperateSnapshotConfigurationInfo, Proto.SiemensOperateSnapshotConfigurationInfo>()
      .ForMember(x => x.Base,
        x => x.MapFrom(y => y));
    // ItemsConfig is ignored, so it keeps its default after mapping and must be set by the caller
    // if needed.
    CreateMap<Proto.SnapshotConfigurationBaseInfo, SiemensOperateSnapshotConfigurationInfo>()
      .ForMember(x => x.ItemsConfig,
        cfg => cfg.Ignore());

    CreateMap<SiemensParameterSnapshotConfigurationInfo, Proto.SiemensParameterSnapshotConfigurationInfo>()
      .ForMember(x => x.Base,
        x => x.MapFrom(y => y));
    // Both time spans and ItemsConfig are ignored and stay at their defaults, so a round trip
    // through the base message does not keep them.
    CreateMap<Proto.SnapshotConfigurationBaseInfo, SiemensParameterSnapshotConfigurationInfo>()
      .ForMember(x => x.TargetSnapshotTimeSpan,
        cfg => cfg.Ignore())
      .ForMember(x => x.FastSnapshotTimeSpan,
        cfg => cfg.Ignore())
      .ForMember(x => x.ItemsConfig,
        cfg => cfg.Ignore());

    CreateMap<VirtualSnapshotConfigurationInfo, Proto.VirtualSnapshotConfigurationInfo>()
      .ForMember(x => x.Base,
        x => x.MapFrom(y => y));
    // VirtualDriverType, ItemsCount and ItemsConfig are left unset because the base message does
    // not carry them.
    CreateMap<Proto.SnapshotConfigurationBaseInfo, VirtualSnapshotConfigurationInfo>()
      .ForMember(x => x.ItemsConfig,
        cfg => cfg.Ignore())
      .ForMember(x => x.ItemsCount,
        cfg => cfg.Ignore())
      .ForMember(x => x.VirtualDriverType,
        cfg => cfg.Ignore());
  }

  /// <summary>
  /// Item descriptors follow the same pattern as the configurations: the outbound map nests the
  /// source into Base, and the inbound map ignores members that exist only on the subtype.
  /// </summary>
  private void ConfigureSnapshotItemDescriptorMapping()
  {
    CreateMap<DockSnapshotItemDescriptorInfo, Proto.DockSnapshotItemDescriptorInfo>()
      .ForMember(x => x.Base,
        x => x.MapFrom(y => y));
    // DataItemName and Alias are ignored, so descriptors built from a base message lack them.
    CreateMap<Proto.SnapshotItemDescriptorInfo, DockSnapshotItemDescriptorInfo>()
      .ForMember(x => x.DataItemName,
        cfg => cfg.Ignore())
      .ForMember(x => x.Alias,
        cfg => cfg.Ignore());

    // Only the outbound map is registered here; mapping a base message to this type needs a map
    // defined outside this method.
    CreateMap<DornierSnapshotItemDescriptorInfo, Proto.DornierSnapshotItemDescriptorInfo>()
      .ForMember(x => x.Base,
        x => x.MapFrom(y => y));

    CreateMap<FanucSnapshotItemDescriptorInfo, Proto.FanucSnapshotItemDescriptorInfo>()
      .ForMember(x => x.Base,
        x => x.MapFrom(y => y));
    // Only AlarmLevels is ignored, and every other destination member is matched by name against
    // the base message.
    CreateMap<Proto.SnapshotItemDescriptorInfo, FanucSnapshotItemDescriptorInfo>()
      .ForMember(x => x.AlarmLevels,
        cfg => cfg.Ignore());

    CreateMap<HaasMnetSnapshotItemDescriptorInfo, Proto.HaasMnetSnapshotItemDescriptorInfo>()
      .ForMember(x => x.Base,
        x => x.MapFrom(y => y));
    // This map ignores four members, more than any other descriptor map in this method, because
    // Precision and ItemConverterType are ignored along with the name and alias.
    CreateMap<Proto.SnapshotItemDescriptorInfo, HaasMnetSnapshotItemDescriptorInfo>()
      .ForMember(x => x.DataItemName,
        cfg => cfg.Ignore())
      .ForMember(x => x.Alias,
        cfg => cfg.Ignore())
      .ForMember(x => x.Precision,
        cfg => cfg.Ignore())
      .ForMember(x => x.ItemConverterType,
        cfg => cfg.Ignore());

    CreateMap<HaasNextGenerationSnapshotItemDescriptorInfo, Proto.HaasNextGenerationSnapshotItemDescriptorInfo>()
      .ForMember(x => x.Base,
        x => x.MapFrom(y => y));
    CreateMap<Proto.SnapshotItemDescriptorInfo, HaasNextGenerationSnapshotItemDescriptorInfo>()
      .ForMember(x => x.DataItemName,
        cfg => cfg.Ignore())
      .ForMember(x => x.Alias,
        cfg => cfg.Ignore())
      .ForMember(x => x.ItemConverterType,
        cfg => cfg.Ignore());

    CreateMap<HaasSerialSnapshotItemDescriptorInfo, Proto.HaasSerialSnapshotItemDescriptorInfo>()
      .ForMember(x => x.Base,
        x => x.MapFrom(y => y));
    CreateMap<Proto.SnapshotItemDescriptorInfo, HaasSerialSnapshotItemDescriptorInfo>()
      .ForMember(x => x.DataItemName,
        cfg => cfg.Ignore())
      .ForMember(x => x.Alias,
        cfg => cfg.Ignore())
      .ForMember(x => x.ItemConverterType,
        cfg => cfg.Ignore());

    // Like the Dornier descriptor, this type and the next have no inbound map here.
    CreateMap<IfmSnapshotItemDescriptorInfo, Proto.IfmSnapshotItemDescriptorInfo>()
      .ForMember(x => x.Base,
        x => x.MapFrom(y => y));

    CreateMap<MayerAndCieSnapshotItemDescriptorInfo, Proto.MayerAndCieSnapshotItemDescriptorInfo>()
      .ForMember(x => x.Base,
        x => x.MapFrom(y => y));

    CreateMap<MazakSnapshotItemDescriptorInfo, Proto.MazakSnapshotItemDescriptorInfo>()
      .ForMember(x => x.Base,
        x => x.MapFrom(y => y));
    CreateMap<Proto.SnapshotItemDescriptorInfo, MazakSnapshotItemDescriptorInfo>()
      .ForMember(x => x.DataItemName,
        cfg => cfg.Ignore());

    CreateMap<MitsubishiSnapshotItemDescriptorInfo, Proto.MitsubishiSnapshotItemDescriptorInfo>()
      .ForMember(x => x.Base,
        x => x.MapFrom(y => y));
    CreateMap<Proto.SnapshotItemDescriptorInfo, MitsubishiSnapshotItemDescriptorInfo>()
      .ForMember(x => x.DataItemName,
        cfg => cfg.Ignore());

    CreateMap<MtConnectSnapshotItemDescriptorInfo, Proto.MtConnectSnapshotItemDescriptorInfo>()
      .ForMember(x => x.Base,
        x => x.MapFrom(y => y));
    CreateMap<Proto.SnapshotItemDescriptorInfo, MtConnectSnapshotItemDescriptorInfo>()
      .ForMember(x => x.DataItemName,
        cfg => cfg.Ignore());

    CreateMap<OkumaSnapshotItemDescriptorInfo, Proto.OkumaSnapshotItemDescriptorInfo>()
      .ForMember(x => x.Base,
        x => x.MapFrom(y => y));
    // ArgumentsConfig is ignored along with DataItemName, so it stays at its default.
    CreateMap<Proto.SnapshotItemDescriptorInfo, OkumaSnapshotItemDescriptorInfo>()
      .ForMember(x => x.DataItemName,
        cfg => cfg.Ignore())
      .ForMember(x => x.ArgumentsConfig,
        cfg => cfg.Ignore());

    CreateMap<OpcUaSnapshotItemDescriptorInfo, Proto.OpcUaSnapshotItemDescriptorInfo>()
      .ForMember(x => x.Base,
        x => x.MapFrom(y => y));
    CreateMap<Proto.SnapshotItemDescriptorInfo, OpcUaSnapshotItemDescriptorInfo>()
      .ForMember(x => x.DataItemName,
        cfg => cfg.Ignore());
  }
  #endregion
}
