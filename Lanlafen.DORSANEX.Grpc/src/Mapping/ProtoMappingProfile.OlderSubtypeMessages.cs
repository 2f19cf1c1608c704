/*
 * Registers AutoMapper maps between contract subtypes and their protobuf counterparts, one pair
 * for each subtype. Outgoing maps copy a contract object into a proto subtype message and also
 * fill that message's Base member from the same object, so the shared fields travel in a nested
 * base message. Incoming maps build a contract subtype from the proto base message alone and
 * ignore the members that only the subtype has. The maps take effect once the profile is added to
 * an AutoMapper configuration, which picks a map by its source and destination types.
 */
using AutoMapper;
using Contract = Lanlafen.DORSANEX.Contracts;
using Proto = Lanlafen.DORSANEX.Grpc.ProtoContracts;

namespace Lanlafen.DORSANEX.Grpc.Mapping;

public class ProtoMappingProfile : Profile
{
    /// <summary>
    /// Every subtype follows the same two-map shape, so a new subtype needs an outgoing map that
    /// fills Base and an incoming map that ignores each member the base message cannot supply.
    /// </summary>
    public ProtoMappingProfile()
    {
        // DriverType comes from the object's runtime type, not its static type, so an
        // OkumaDriverStructureInfo mapped through this base map records the Okuma type's full
        // name. This map also converts the Base members of the driver subtype maps below.
        CreateMap<Contract.BaseDriverStructureInfo, Proto.DriverStructureInfo>()
            .ForMember(nameof(Proto.DriverStructureInfo.DriverType), opt => opt.MapFrom(x => x.GetType().FullName));

        // MapFrom(x => x) hands the whole subtype object to Base, and AutoMapper converts it with
        // the base map above. The other members of the proto subtype are matched by name.
        CreateMap<Contract.OkumaDriverStructureInfo, Proto.OkumaDriverStructureInfo>()
            .ForMember(nameof(Proto.OkumaDriverStructureInfo.Base), opt => opt.MapFrom(x => x));
        // The base message has no source for AvailableItems, so the Ignore leaves that member as
        // the contract's constructor sets it. Without the Ignore, AutoMapper's configuration
        // validation would report it as unmapped.
        CreateMap<Proto.DriverStructureInfo, Contract.OkumaDriverStructureInfo>()
            .ForMember(nameof(Contract.OkumaDriverStructureInfo.AvailableItems), cfg => cfg.Ignore());

        CreateMap<Contract.OpcUaDriverStructureInfo, Proto.OpcUaDriverStructureInfo>()
            .ForMember(nameof(Proto.OpcUaDriverStructureInfo.Base), opt => opt.MapFrom(x => x));
        CreateMap<Proto.DriverStructureInfo, Contract.OpcUaDriverStructureInfo>()
            .ForMember(nameof(Contract.OpcUaDriverStructureInfo.NodeItems), cfg => cfg.Ignore());

        CreateMap<Contract.SiemensDriverStructureInfo, Proto.SiemensDriverStructureInfo>()
            .ForMember(nameof(Proto.SiemensDriverStructureInfo.Base), opt => opt.MapFrom(x => x));
        // Both Siemens-only members need an Ignore here.
        CreateMap<Proto.DriverStructureInfo, Contract.SiemensDriverStructureInfo>()
            .ForMember(nameof(Contract.SiemensDriverStructureInfo.AvailableItems), cfg => cfg.Ignore())
            .ForMember(nameof(Contract.SiemensDriverStructureInfo.AvailableOptions), cfg => cfg.Ignore());

        CreateMap<Contract.VseDriverStructureInfo, Proto.VseDriverStructureInfo>()
            .ForMember(nameof(Proto.VseDriverStructureInfo.Base), opt => opt.MapFrom(x => x));
        CreateMap<Proto.DriverStructureInfo, Contract.VseDriverStructureInfo>()
            .ForMember(nameof(Contract.VseDriverStructureInfo.AvailableItems), cfg => cfg.Ignore());

        CreateMap<Contract.GrpcEventTransportInfo, Proto.GrpcEventTransportInfo>()
            .ForMember(nameof(Proto.GrpcEventTransportInfo.Base), opt => opt.MapFrom(x => x));
        // EcoServer and EcoPort are ignored, so a contract built from the base transport message
        // always has them at their defaults, even when the proto subtype message carried them.
        CreateMap<Proto.EventTransportInfo, Contract.GrpcEventTransportInfo>()
            .ForMember(nameof(Contract.GrpcEventTransportInfo.EcoServer), cfg => cfg.Ignore())
            .ForMember(nameof(Contract.GrpcEventTransportInfo.EcoPort), cfg => cfg.Ignore());

        CreateMap<Contract.StaticNodeConfig, Proto.StaticNodeConfig>()
            .ForMember(nameof(Proto.StaticNodeConfig.Base), opt => opt.MapFrom(x => x));
        CreateMap<Proto.NodeConfig, Contract.StaticNodeConfig>()
            .ForMember(nameof(Contract.StaticNodeConfig.Host), cfg => cfg.Ignore());

        CreateMap<Contract.EmptyNodeConfig, Proto.EmptyNodeConfig>()
            .ForMember(nameof(Proto.EmptyNodeConfig.Base), opt => opt.MapFrom(x => x));
        // There are no Ignore entries here, so every destination member is filled only by name
        // matching against the base node message.
        CreateMap<Proto.NodeConfig, Contract.EmptyNodeConfig>();

        CreateMap<Contract.OpcUaReadAsComplexTypeRule, Proto.OpcUaReadAsComplexTypeRule>()
            .ForMember(nameof(Proto.OpcUaReadAsComplexTypeRule.Base), opt => opt.MapFrom(x => x));
        CreateMap<Proto.OpcUaReadRule, Contract.OpcUaReadAsComplexTypeRule>();

        CreateMap<Contract.OpcUaReadByScriptRule, Proto.OpcUaReadByScriptRule>()
            .ForMember(nameof(Proto.OpcUaReadByScriptRule.Base), opt => opt.MapFrom(x => x));
        // A read-by-script rule built from the base read rule has neither its script nor its
        // update interval set.
        CreateMap<Proto.OpcUaReadRule, Contract.OpcUaReadByScriptRule>()
            .ForMember(nameof(Contract.OpcUaReadByScriptRule.Script), cfg => cfg.Ignore())
            .ForMember(nameof(Contract.OpcUaReadByScriptRule.UpdateInterval), cfg => cfg.Ignore());

        CreateMap<Contract.OpcUaReadBySubscriptionRule, Proto.OpcUaReadBySubscriptionRule>()
            .ForMember(nameof(Proto.OpcUaReadBySubscriptionRule.Base), opt => opt.MapFrom(x => x));
        CreateMap<Proto.OpcUaReadRule, Contract.OpcUaReadBySubscriptionRule>();

        CreateMap<Contract.OpcUaReadSkipRule, Proto.OpcUaReadSkipRule>()
            .ForMember(nameof(Proto.OpcUaReadSkipRule.Base), opt => opt.MapFrom(x => x));
        CreateMap<Proto.OpcUaReadRule, Contract.OpcUaReadSkipRule>();

        CreateMap<Contract.ProgramDownloadByStateMachineConfig, Proto.ProgramDownloadByStateMachineConfig>()
            .ForMember(nameof(Proto.ProgramDownloadByStateMachineConfig.Base), opt => opt.MapFrom(x => x));
        // All five state-machine-only members are ignored, so only the shared download settings
        // come through the incoming map.
        CreateMap<Proto.ProgramDownloadConfigExtension, Contract.ProgramDownloadByStateMachineConfig>()
            .ForMember(nameof(Contract.ProgramDownloadByStateMachineConfig.StartMethod), cfg => cfg.Ignore())
            .ForMember(nameof(Contract.ProgramDownloadByStateMachineConfig.StateMachineSource), cfg => cfg.Ignore())
            .ForMember(nameof(Contract.ProgramDownloadByStateMachineConfig.FileSource), cfg => cfg.Ignore())
            .ForMember(nameof(Contract.ProgramDownloadByStateMachineConfig.CompleteMethod), cfg => cfg.Ignore())
            .ForMember(nameof(Contract.ProgramDownloadByStateMachineConfig.ErrorDetailSource), cfg => cfg.Ignore());

        CreateMap<Contract.ProgramDownloadByDorsanexTransportConfig, Proto.ProgramDownloadByDorsanexTransportConfig>()
            .ForMember(nameof(Proto.ProgramDownloadByDorsanexTransportConfig.Base), opt => opt.MapFrom(x => x));
        CreateMap<Proto.ProgramDownloadConfigExtension, Contract.ProgramDownloadByDorsanexTransportConfig>()
            .ForMember(nameof(Contract.ProgramDownloadByDorsanexTransportConfig.TargetDirectory), cfg => cfg.Ignore());

        CreateMap<Contract.ProgramDownloadByScriptConfig, Proto.ProgramDownloadByScriptConfig>()
            .ForMember(nameof(Proto.ProgramDownloadByScriptConfig.Base), opt => opt.MapFrom(x => x));
        CreateMap<Proto.ProgramDownloadConfigExtension, Contract.ProgramDownloadByScriptConfig>()
            .ForMember(nameof(Contract.ProgramDownloadByScriptConfig.Script), cfg => cfg.Ignore());

        CreateMap<Contract.ProgramDownloadByTemporaryFileTransferConfig, Proto.ProgramDownloadByTemporaryFileTransferConfig>()
            .ForMember(nameof(Proto.ProgramDownloadByTemporaryFileTransferConfig.Base), opt => opt.MapFrom(x => x));
        CreateMap<Proto.ProgramDownloadConfigExtension, Contract.ProgramDownloadByTemporaryFileTransferConfig>()
            .ForMember(nameof(Contract.ProgramDownloadByTemporaryFileTransferConfig.TemporaryFileName), cfg => cfg.Ignore());

        CreateMap<Contract.ProgramDownloadSkipConfig, Proto.ProgramDownloadSkipConfig>()
            .ForMember(nameof(Proto.ProgramDownloadSkipConfig.Base), opt => opt.MapFrom(x => x));
        // Skip variants, like this one and the transform skip at the end, ignore no members, so
        // their incoming maps copy by name only.
        CreateMap<Proto.ProgramDownloadConfigExtension, Contract.ProgramDownloadSkipConfig>();

        CreateMap<Contract.FanucProgramExtraInfo, Proto.FanucProgramExtraInfo>()
            .ForMember(nameof(Proto.FanucProgramExtraInfo.Base), opt => opt.MapFrom(x => x));
        // The three Fanuc-only members are ignored, so they stay at their defaults.
        CreateMap<Proto.ProgramExtraInfo, Contract.FanucProgramExtraInfo>()
            .ForMember(nameof(Contract.FanucProgramExtraInfo.AxisCount), cfg => cfg.Ignore())
            .ForMember(nameof(Contract.FanucProgramExtraInfo.SubFolderName), cfg => cfg.Ignore())
            .ForMember(nameof(Contract.FanucProgramExtraInfo.MainProgramName), cfg => cfg.Ignore());

        CreateMap<Contract.ProgramRenameByScriptConfig, Proto.ProgramRenameByScriptConfig>()
            .ForMember(nameof(Proto.ProgramRenameByScriptConfig.Base), opt => opt.MapFrom(x => x));
        // Rename-by-script and transform-by-script both read the same base transform message and
        // both ignore only Script. The two incoming maps therefore differ only in their
        // destination type.
        CreateMap<Proto.ProgramTransformConfigExtension, Contract.ProgramRenameByScriptConfig>()
            .ForMember(nameof(Contract.ProgramRenameByScriptConfig.Script), cfg => cfg.Ignore());

        CreateMap<Contract.ProgramTransformByScriptConfig, Proto.ProgramTransformByScriptConfig>()
            .ForMember(nameof(Proto.ProgramTransformByScriptConfig.Base), opt => opt.MapFrom(x => x));
        CreateMap<Proto.ProgramTransformConfigExtension, Contract.ProgramTransformByScriptConfig>()
            .ForMember(nameof(Contract.ProgramTransformByScriptConfig.Script), cfg => cfg.Ignore());

        CreateMap<Contract.ProgramTransformSkipConfig, Proto.ProgramTransformSkipConfig>()
            .ForMember(nameof(Proto.ProgramTransformSkipConfig.Base), opt => opt.MapFrom(x => x));
        CreateMap<Proto.ProgramTransformConfigExtension, Contract.ProgramTransformSkipConfig>();
    }
}
