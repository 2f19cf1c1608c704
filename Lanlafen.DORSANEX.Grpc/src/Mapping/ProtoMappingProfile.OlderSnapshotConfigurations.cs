/*
 * Registers AutoMapper maps between the contract snapshot configuration types and their protobuf
 * counterparts, two per device kind. In the outbound map, the proto message's Base member is
 * filled from the whole source object, and the shared fields are copied there. The inbound map
 * starts from the shared proto base message and fills only the common members of the contract
 * type. It ignores the device-specific members, since the base message has no fields for them.
 */
using System.Linq.Expressions;
using AutoMapper;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.Grpc.Mapping
{
  public partial class ProtoMappingProfile : Profile
  {
    /// <summary>
    /// All maps are registered when the profile is constructed, so they exist once AutoMapper
    /// builds its configuration from this profile.
    /// </summary>
    public ProtoMappingProfile()
    {
      // MapFrom(y => y) hands the entire source object to AutoMapper, which then needs a map from
      // this contract type to the type of Base to produce the nested message.
      CreateMap<IfmSnapshotConfigurationInfo, ProtoContracts.IfmSnapshotConfigurationInfo>()
        .ForMember(d => d.Base, x => x.MapFrom(y => y));
      // Ignore leaves the listed members unassigned, so a newly created object keeps its default
      // values for them. Without these calls, configuration validation would report them as
      // unmapped, because the base message has no matching members.
      CreateMap<ProtoContracts.SnapshotConfigurationBaseInfo, IfmSnapshotConfigurationInfo>()
        .ForMember(x => x.SnapshotItems, cfg => cfg.Ignore())
        .ForMember(x => x.ReadInterval, cfg => cfg.Ignore())
        .ForMember(x => x.ConnectionTimeout, cfg => cfg.Ignore());

      CreateMap<MayerAndCieSnapshotConfigurationInfo, ProtoContracts.MayerAndCieSnapshotConfigurationInfo>()
        .ForMember(d => d.Base, x => x.MapFrom(y => y));
      // Unlike the Ifm map, ConnectionTimeout is not ignored here, so this type has no such member
      // or the base message supplies it by name.
      CreateMap<ProtoContracts.SnapshotConfigurationBaseInfo, MayerAndCieSnapshotConfigurationInfo>()
        .ForMember(x => x.SnapshotItems, cfg => cfg.Ignore())
        .ForMember(x => x.ReadInterval, cfg => cfg.Ignore());

      CreateMap<MazakSnapshotConfigurationInfo, ProtoContracts.MazakSnapshotConfigurationInfo>()
        .ForMember(d => d.Base, x => x.MapFrom(y => y));
      // Each device kind ignores its own member names: here PortReadInterval and PortName replace
      // the ReadInterval seen in the other maps.
      CreateMap<ProtoContracts.SnapshotConfigurationBaseInfo, MazakSnapshotConfigurationInfo>()
        .ForMember(x => x.PortReadInterval, cfg => cfg.Ignore())
        .ForMember(x => x.SnapshotItems, cfg => cfg.Ignore())
        .ForMember(x => x.PortName, cfg => cfg.Ignore());

      CreateMap<MitsubishiSnapshotConfigurationInfo, ProtoContracts.MitsubishiSnapshotConfigurationInfo>()
        .ForMember(d => d.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.SnapshotConfigurationBaseInfo, MitsubishiSnapshotConfigurationInfo>()
        .ForMember(x => x.ReadInterval, cfg => cfg.Ignore())
        .ForMember(x => x.SnapshotItems, cfg => cfg.Ignore());

      CreateMap<MtConnectSnapshotConfigurationInfo, ProtoContracts.MtConnectSnapshotConfigurationInfo>()
        .ForMember(d => d.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.SnapshotConfigurationBaseInfo, MtConnectSnapshotConfigurationInfo>()
        .ForMember(x => x.SnapshotItems, cfg => cfg.Ignore())
        .ForMember(x => x.ReadInterval, cfg => cfg.Ignore())
        .ForMember(x => x.HttpTimeout, cfg => cfg.Ignore());

      CreateMap<MtConnectSubscriptionSnapshotConfigurationInfo, ProtoContracts.MtConnectSubscriptionSnapshotConfigurationInfo>()
        .ForMember(d => d.Base, x => x.MapFrom(y => y));
      // Neither ReadInterval nor a timeout is ignored, so whatever base members share names with
      // this subscription type are copied by convention.
      CreateMap<ProtoContracts.SnapshotConfigurationBaseInfo, MtConnectSubscriptionSnapshotConfigurationInfo>()
        .ForMember(x => x.SnapshotItems, cfg => cfg.Ignore())
        .ForMember(x => x.SubscriptionHeartbeat, cfg => cfg.Ignore())
        .ForMember(x => x.SubscriptionPort, cfg => cfg.Ignore());

      CreateMap<OkumaSnapshotConfigurationInfo, ProtoContracts.OkumaSnapshotConfigurationInfo>()
        .ForMember(d => d.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.SnapshotConfigurationBaseInfo, OkumaSnapshotConfigurationInfo>()
        .ForMember(x => x.ReadInterval, cfg => cfg.Ignore())
        .ForMember(x => x.ConnectionTimeout, cfg => cfg.Ignore())
        .ForMember(x => x.SnapshotItems, cfg => cfg.Ignore());

      CreateMap<OkumaSubscriptionSnapshotConfigurationInfo, ProtoContracts.OkumaSubscriptionSnapshotConfigurationInfo>()
        .ForMember(d => d.Base, x => x.MapFrom(y => y));
      // SnapshotItems is ignored in every inbound map, so the item list never comes from the base
      // message.
      CreateMap<ProtoContracts.SnapshotConfigurationBaseInfo, OkumaSubscriptionSnapshotConfigurationInfo>()
        .ForMember(x => x.ReconnectTimeout, cfg => cfg.Ignore())
        .ForMember(x => x.PingInterval, cfg => cfg.Ignore())
        .ForMember(x => x.SnapshotItems, cfg => cfg.Ignore());

      CreateMap<SiemensAdvancedRequestSnapshotConfigurationInfo, ProtoContracts.SiemensAdvancedRequestSnapshotConfigurationInfo>()
        .ForMember(d => d.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.SnapshotConfigurationBaseInfo, SiemensAdvancedRequestSnapshotConfigurationInfo>()
        .ForMember(x => x.ReadInterval, cfg => cfg.Ignore())
        .ForMember(x => x.ConnectionTimeout, cfg => cfg.Ignore())
        .ForMember(x => x.SnapshotItems, cfg => cfg.Ignore());

      CreateMap<SiemensAdvancedSubscriptionSnapshotConfigurationInfo, ProtoContracts.SiemensAdvancedSubscriptionSnapshotConfigurationInfo>()
        .ForMember(d => d.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.SnapshotConfigurationBaseInfo, SiemensAdvancedSubscriptionSnapshotConfigurationInfo>()
        .ForMember(x => x.ReconnectTimeout, cfg => cfg.Ignore())
        .ForMember(x => x.ErrorReadInterval, cfg => cfg.Ignore())
        .ForMember(x => x.SnapshotItems, cfg => cfg.Ignore());

      CreateMap<SiemensOperateSnapshotConfigurationInfo, ProtoContracts.SiemensOperateSnapshotConfigurationInfo>()
        .ForMember(d => d.Base, x => x.MapFrom(y => y));
      // This map ignores four members, the most of any map in the profile, and ReadType is among
      // them.
      CreateMap<ProtoContracts.SnapshotConfigurationBaseInfo, SiemensOperateSnapshotConfigurationInfo>()
        .ForMember(x => x.ReadInterval, cfg => cfg.Ignore())
        .ForMember(x => x.TimeoutReadInterval, cfg => cfg.Ignore())
        .ForMember(x => x.ReadType, cfg => cfg.Ignore())
        .ForMember(x => x.SnapshotItems, cfg => cfg.Ignore());
    }
  }
}
