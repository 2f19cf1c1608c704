/*
 * Registers AutoMapper maps that convert between gRPC protobuf contract messages and domain
 * contract objects for agent settings, driver settings, OPC UA user identities and device
 * availability extensions. Domain-to-proto maps for driver and config subtypes put the shared
 * fields into a nested Base member by mapping the whole source object into it. Proto-to-domain
 * maps for driver subtypes start from the single base proto message and inherit its ignored
 * members through IncludeBase. Polymorphic domain types travel as protobuf oneof wrappers: one
 * converter reads the set case to pick the domain subtype, and the reverse converter tests the
 * runtime type to pick which oneof field to fill. Members with no counterpart are ignored
 * explicitly, so configuration validation does not report them as unmapped.
 */
using System;
using AutoMapper;
using Lanlafen.DORSANEX.Contracts;
using Proto = Lanlafen.DORSANEX.Grpc.ProtoContracts;

namespace Lanlafen.DORSANEX.Grpc.Mapping
{
  public class ProtoMappingProfile : Profile
  {
    /// <summary>
    /// All maps are registered in this constructor, which AutoMapper runs when the profile is added
    /// to a mapper configuration.
    /// </summary>
    public ProtoMappingProfile()
    {
      // The two request members are ignored, so they keep whatever value a new
      // IfmAgentConfigurationInfo gives them. The reverse map below relies only on matching member
      // names.
      CreateMap<Proto.AgentConfigurationInfo, IfmAgentConfigurationInfo>()
        .ForMember(cfg => cfg.TestConnectionRequest, cfg => cfg.Ignore())
        .ForMember(cfg => cfg.ReadFileRequest, cfg => cfg.Ignore());
      CreateMap<IfmAgentConfigurationInfo, Proto.AgentConfigurationInfo>();

      #region DriverConfigurationInfo

      // Base proto-to-domain driver map. IncludeAllDerived ties it to the driver-specific maps
      // below, which also pull in its ignores for CncSettings, Id and AttributesToPit through
      // IncludeBase.
      CreateMap<Proto.DriverConfigurationInfo, IfmDriverConfigurationInfo>()
        .IncludeAllDerived()
        .ForMember(cfg => cfg.CncSettings, cfg => cfg.Ignore())
        .ForMember(cfg => cfg.Id, cfg => cfg.Ignore())
        .ForMember(cfg => cfg.AttributesToPit, cfg => cfg.Ignore());
      
      CreateMap<IfmDriverConfigurationInfo, Proto.DriverConfigurationInfo>()
        .IncludeAllDerived();

      // Example: mapping a Proto.DriverConfigurationInfo to MayerAndCieDriverConfigurationInfo
      // copies same-named members and leaves five members unset. Two come from here (Connection
      // and IsSupportSspr2), and three are inherited from the base map.
      CreateMap<Proto.DriverConfigurationInfo, MayerAndCieDriverConfigurationInfo>()
        .IncludeBase<Proto.DriverConfigurationInfo, IfmDriverConfigurationInfo>()
        .ForMember(cfg => cfg.Connection, cfg => cfg.Ignore())
        .ForMember(cfg => cfg.IsSupportSspr2, cfg => cfg.Ignore());

      // MapFrom(y => y) maps the whole domain object into the nested Base member, so the shared
      // fields are carried there rather than flattened onto the specific message. Each driver and
      // config subtype map to proto below uses the same pattern.
      CreateMap<MayerAndCieDriverConfigurationInfo, Proto.MayerAndCieDriverConfigurationInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));

      CreateMap<Proto.DriverConfigurationInfo, MazakDriverConfigurationInfo>()
        .IncludeBase<Proto.DriverConfigurationInfo, IfmDriverConfigurationInfo>()
        .ForMember(cfg => cfg.Connection, cfg => cfg.Ignore())
        .ForMember(cfg => cfg.IsSupportSspr2, cfg => cfg.Ignore());

      CreateMap<MazakDriverConfigurationInfo, Proto.MazakDriverConfigurationInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));

      CreateMap<Proto.DriverConfigurationInfo, MitsubishiDriverConfigurationInfo>()
        .IncludeBase<Proto.DriverConfigurationInfo, IfmDriverConfigurationInfo>()
        .ForMember(cfg => cfg.Connection, cfg => cfg.Ignore())
        .ForMember(cfg => cfg.IsSupportSspr2, cfg => cfg.Ignore());

      CreateMap<MitsubishiDriverConfigurationInfo, Proto.MitsubishiDriverConfigurationInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));

      CreateMap<MtConnectDriverConfigurationInfo, Proto.MtConnectDriverConfigurationInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      
      // Unlike the other driver maps, IsSupportSspr2 is not ignored here, so it is left to
      // name-based matching from the proto message.
      CreateMap<Proto.DriverConfigurationInfo, MtConnectDriverConfigurationInfo>()
        .IncludeBase<Proto.DriverConfigurationInfo, IfmDriverConfigurationInfo>()
        .ForMember(cfg => cfg.Connection, cfg => cfg.Ignore());

      // OpcUa adds no ignores of its own; only the three inherited from the base map apply.
      CreateMap<Proto.DriverConfigurationInfo, OpcUaDriverConfigurationInfo>()
        .IncludeBase<Proto.DriverConfigurationInfo, IfmDriverConfigurationInfo>();
      
      CreateMap<OpcUaDriverConfigurationInfo, Proto.OpcUaDriverConfigurationInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));

      // Okuma also ignores MachineType, on top of Connection, IsSupportSspr2 and the base ignores.
      CreateMap<Proto.DriverConfigurationInfo, OkumaDriverConfigurationInfo>()
        .IncludeBase<Proto.DriverConfigurationInfo, IfmDriverConfigurationInfo>()
        .ForMember(cfg => cfg.Connection, cfg => cfg.Ignore())
        .ForMember(cfg => cfg.IsSupportSspr2, cfg => cfg.Ignore())
        .ForMember(cfg => cfg.MachineType, cfg => cfg.Ignore());

      CreateMap<OkumaDriverConfigurationInfo, Proto.OkumaDriverConfigurationInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));

      #endregion

      #region OpcUaUserIdentityConfig

      // ValueCase tells which oneof field is set, and that field is mapped to the matching domain
      // type through the same mapper context. If no field is set (the None case) or the case is
      // not listed, the default arm throws NotImplementedException.
      CreateMap<Proto.OpcUaUserIdentityConfigOneOf, OpcUaUserIdentityConfig>()
        .IncludeAllDerived()
        .ConvertUsing(
          (s, ctx) => s.ValueCase switch
          {
            Proto.OpcUaUserIdentityConfigOneOf.ValueOneofCase.OpcUaUserNameIdentityConfig =>
              ctx.Mapper.Map<OpcUaUserNameIdentityConfig>(s.OpcUaUserNameIdentityConfig),
            Proto.OpcUaUserIdentityConfigOneOf.ValueOneofCase.OpcUaAnonymousIdentityConfig =>
              ctx.Mapper.Map<OpcUaAnonymousIdentityConfig>(s.OpcUaAnonymousIdentityConfig),
            Proto.OpcUaUserIdentityConfigOneOf.ValueOneofCase.OpcUaUserIdentityConfig =>
              ctx.Mapper.Map<OpcUaUserIdentityConfig>(s.OpcUaUserIdentityConfig),
            _ =>
              throw new NotImplementedException(
                $"Mapping 'base->OneOf' is not supported for type: {s.ValueCase.GetType()}"),
          });
      
      // Arms are tested top to bottom, so the two subtypes must stay above the
      // OpcUaUserIdentityConfig arm, which matches any instance of the base type. Moving that arm
      // first would make the later arms unreachable, and the compiler would reject the switch.
      // Each arm sets exactly one oneof field on a new wrapper.
      CreateMap<OpcUaUserIdentityConfig, Proto.OpcUaUserIdentityConfigOneOf>()
        .IncludeAllDerived()
        .ConvertUsing(
          (s, ctx) => s switch
          {
            OpcUaUserNameIdentityConfig v => new Proto.OpcUaUserIdentityConfigOneOf()
            {
              OpcUaUserNameIdentityConfig = ctx.Mapper.Map<Proto.OpcUaUserNameIdentityConfig>(v),
            },
            OpcUaAnonymousIdentityConfig v => new Proto.OpcUaUserIdentityConfigOneOf()
            {
              OpcUaAnonymousIdentityConfig = ctx.Mapper.Map<Proto.OpcUaAnonymousIdentityConfig>(v),
            },
            OpcUaUserIdentityConfig v => new Proto.OpcUaUserIdentityConfigOneOf()
            {
              OpcUaUserIdentityConfig = ctx.Mapper.Map<Proto.OpcUaUserIdentityConfig>(v),
            },
            _ => throw new NotImplementedException(
              $"Mapping 'base->OneOf' is not supported for type: {s.GetType()}"),
          });

      CreateMap<OpcUaUserIdentityConfig, Proto.OpcUaUserIdentityConfigOneOf>().ForAllMembers(x => x.Ignore());

      CreateMap<Proto.OpcUaUserIdentityConfigOneOf, OpcUaUserIdentityConfig>().ForAllMembers(x => x.Ignore());

      CreateMap<OpcUaAnonymousIdentityConfig, Proto.OpcUaAnonymousIdentityConfig>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));

      // UserName and Password are ignored, so a user-name config built from a plain
      // Proto.OpcUaUserIdentityConfig keeps their default values.
      CreateMap<Proto.OpcUaUserIdentityConfig, OpcUaUserNameIdentityConfig>()
        .ForMember(x => x.UserName, x => x.Ignore())
        .ForMember(x => x.Password, x => x.Ignore());
      
      CreateMap<OpcUaUserNameIdentityConfig, Proto.OpcUaUserNameIdentityConfig>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));

      #endregion

      #region DeviceAvailabilityConfigExtension

      // Same scheme as the identity converter. Here the DeviceAvailabilityBase case maps to the
      // domain base type itself, so a plain base config comes back as the base class rather than a
      // subtype.
      CreateMap<Proto.DeviceAvailabilityConfigExtensionOneOf, DeviceAvailabilityConfigExtension>()
        .IncludeAllDerived()
        .ConvertUsing(
          (s, ctx) => s.ValueCase switch
          {
            Proto.DeviceAvailabilityConfigExtensionOneOf.ValueOneofCase.DeviceAvailabilityByConnectedConfig =>
              ctx.Mapper.Map<DeviceAvailabilityByConnectedConfig>(s.DeviceAvailabilityByConnectedConfig),
            Proto.DeviceAvailabilityConfigExtensionOneOf.ValueOneofCase.DeviceAvailabilityByScriptConfig =>
              ctx.Mapper.Map<DeviceAvailabilityByScriptConfig>(s.DeviceAvailabilityByScriptConfig),
            Proto.DeviceAvailabilityConfigExtensionOneOf.ValueOneofCase.DeviceAvailabilityByStateMachineConfig =>
              ctx.Mapper.Map<DeviceAvailabilityByStateMachineConfig>(s.DeviceAvailabilityByStateMachineConfig),
            Proto.DeviceAvailabilityConfigExtensionOneOf.ValueOneofCase.DeviceAvailabilityBase =>
              ctx.Mapper.Map<DeviceAvailabilityConfigExtension>(s.DeviceAvailabilityBase),
            _ => 
              throw new NotImplementedException($"Mapping 'OneOf->base' is not supported for type: {s.ValueCase.GetType()}"),
          });
      
      // The DeviceAvailabilityConfigExtension arm is last and catches every instance not matched
      // by the three subtype arms, filling the DeviceAvailabilityBase field. It must stay below
      // them for the same ordering reason as the identity converter.
      CreateMap<DeviceAvailabilityConfigExtension, Proto.DeviceAvailabilityConfigExtensionOneOf>()
        .IncludeAllDerived()
        .ConvertUsing(
          (s, ctx) => s switch
          {
            DeviceAvailabilityByConnectedConfig v => new Proto.DeviceAvailabilityConfigExtensionOneOf()
            {
              DeviceAvailabilityByConnectedConfig = ctx.Mapper.Map<Proto.DeviceAvailabilityByConnectedConfig>(v),
            },
            DeviceAvailabilityByScriptConfig v => new Proto.DeviceAvailabilityConfigExtensionOneOf()
            {
              DeviceAvailabilityByScriptConfig = ctx.Mapper.Map<Proto.DeviceAvailabilityByScriptConfig>(v),
            },
            DeviceAvailabilityByStateMachineConfig v => new Proto.DeviceAvailabilityConfigExtensionOneOf()
            {
              DeviceAvailabilityByStateMachineConfig = ctx.Mapper.Map<Proto.DeviceAvailabilityByStateMachineConfig>(v),
            },
            DeviceAvailabilityConfigExtension v => new Proto.DeviceAvailabilityConfigExtensionOneOf()
            {
              DeviceAvailabilityBase = ctx.Mapper.Map<Proto.DeviceAvailabilityBase>(v),
            },
            _ => throw new NotImplementedException(
              $"Mapping 'base->OneOf' is not supported for type: {s.GetType()}"),
          });
      
      CreateMap<DeviceAvailabilityConfigExtension, Proto.DeviceAvailabilityConfigExtensionOneOf>()
        .ForAllMembers(x => x.Ignore());
      
      CreateMap<Proto.DeviceAvailabilityConfigExtensionOneOf, DeviceAvailabilityConfigExtension>()
        .ForAllMembers(x => x.Ignore());
      
      CreateMap<DeviceAvailabilityByConnectedConfig, Proto.DeviceAvailabilityByConnectedConfig>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));

      // ScriptFilePath is ignored, so a script config built from a Proto.DeviceAvailabilityBase
      // keeps its default path.
      CreateMap<Proto.DeviceAvailabilityBase, DeviceAvailabilityByScriptConfig>()
        .ForMember(x => x.ScriptFilePath, x => x.Ignore());

      CreateMap<DeviceAvailabilityByScriptConfig, Proto.DeviceAvailabilityByScriptConfig>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));

      // Type, MachineStates and NodeConfig are ignored, so a state-machine config built from the
      // base proto message holds only the shared availability fields.
      CreateMap<Proto.DeviceAvailabilityBase, DeviceAvailabilityByStateMachineConfig>()
        .ForMember(x => x.Type, x => x.Ignore())
        .ForMember(x => x.MachineStates, x => x.Ignore())
        .ForMember(x => x.NodeConfig, x => x.Ignore());
      
      CreateMap<DeviceAvailabilityByStateMachineConfig, Proto.DeviceAvailabilityByStateMachineConfig>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));

      #endregion
    }
  }
}
