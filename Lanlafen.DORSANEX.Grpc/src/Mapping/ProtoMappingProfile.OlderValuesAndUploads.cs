/*
 * Registers AutoMapper maps in the profile constructor, which AutoMapper runs once while the
 * mapper configuration is built. Each listed primitive type is routed through its own converter
 * instance when the destination is object. The other maps pair a contract with its proto
 * counterpart: outgoing maps fill a nested Extension or Base message from the whole contract, and
 * incoming maps go from that shared nested message back to the concrete contract. Incoming maps
 * ignore the members that are specific to one contract.
 */
using AutoMapper;
using Contracts = Lanlafen.DORSANEX.Contracts;
using ProtoContracts = Lanlafen.DORSANEX.Grpc.ProtoContracts;

namespace Lanlafen.DORSANEX.Grpc.Mapping;

public partial class ProtoMappingProfile : Profile
{
    public ProtoMappingProfile()
    {
        // Values converters
        CreateMap<int, object>().ConvertUsing(new ObjectIntValuesConverter());
        // ConvertUsing replaces AutoMapper's member-by-member mapping, so the converter alone
        // produces the boxed object for each source type here and in the int map above.
        CreateMap<uint, object>().ConvertUsing(new ObjectUintValuesConverter());
        CreateMap<float, object>().ConvertUsing(new ObjectFloatValuesConverter());
        CreateMap<double, object>().ConvertUsing(new ObjectDoubleValuesConverter());
        CreateMap<string, object>().ConvertUsing(new ObjectStringValuesConverter());
        CreateMap<bool, object>().ConvertUsing(new ObjectBoolValuesConverter());
        CreateMap<char, object>().ConvertUsing(new ObjectCharValuesConverter());

        CreateMap<long, object>().ConvertUsing(new ObjectLongValuesConverter());

        // Byte and sbyte follow the same converter pattern as the other primitives.
        CreateMap<byte, object>().ConvertUsing(new ObjectByteValuesConverter());
        CreateMap<sbyte, object>().ConvertUsing(new ObjectSByteValuesConverter());

        // Complicated contract
        CreateMap<ProtoContracts.ProgramUploadByStateMachineConfig, Contracts.ProgramUploadByStateMachineConfig>()
            .ConstructUsing(x => new Contracts.ProgramUploadByStateMachineConfig(x.ConfigNamespace, x.ConfigFamily, x.ConfigMachine, x.ConfigCellGroup, x.Session, x.JournmireRix, x.Extension.MapFrom(y => y)));
        // Outgoing direction: Extension is mapped from the whole contract, so AutoMapper must map
        // the same contract into Extension's type. The incoming direction above is built through
        // the contract's constructor instead.
        CreateMap<Contracts.ProgramUploadByStateMachineConfig, ProtoContracts.ProgramUploadByStateMachineConfig>()
            .ForMember(x => x.Extension, cfg => cfg.MapFrom(y => y));
        // These four members are ignored, so a mapping from the extension message leaves them as
        // they are. Configuration validation also does not report them as unmapped.
        CreateMap<ProtoContracts.ProgramUploadConfigExtension, Contracts.ProgramUploadByStateMachineConfig>()
            .ForMember(x => x.StartingMethod, cfg => cfg.Ignore())
            .ForMember(x => x.StateSource, cfg => cfg.Ignore())
            .ForMember(x => x.CompletingMethod, cfg => cfg.Ignore())
            .ForMember(x => x.ErrorDetailSource, cfg => cfg.Ignore());
        CreateMap<Contracts.ProgramUploadByScriptConfig, ProtoContracts.ProgramUploadByScriptConfig>() // Contract to proto contract, proto contract include same contract (considering it includes only one concrete...)
            .ForMember(x => x.Extension, cfg => cfg.MapFrom(y => y));
        // ToPath is passed to the constructor and then ignored, so AutoMapper does not assign it a
        // second time after construction.
        CreateMap<ProtoContracts.ProgramUploadConfigExtension, Contracts.ProgramUploadByScriptConfig>()
            .ConstructUsing(x => new Contracts.ProgramUploadByScriptConfig(x.ToPath))
            .ForMember(x => x.ToPath, cfg => cfg.Ignore());
        // Only the contract-to-proto direction is registered for the skip config.
        CreateMap<Contracts.ProgramUploadSkipConfig, ProtoContracts.ProgramUploadSkipConfig>() // Contract to proto contract, proto contract include same contract (considering it includes only one concrete...)
            .ForMember(x => x.Extension, cfg => cfg.MapFrom(y => y));

        // Each item-info pair uses the same pattern: outgoing maps copy the whole contract into
        // the proto's Base message. Incoming maps start from the shared SnapshotAvailableItemInfo,
        // and AutoMapper picks the map by the requested destination type.
        CreateMap<Contracts.MtConnectSnapshotAvailableItemInfo, ProtoContracts.MtConnectSnapshotAvailableItemInfo>()
            .ForMember(x => x.Base, cfg => cfg.MapFrom(y => y));
        // Mapping to the MTConnect item leaves Name and the four config-location members
        // untouched.
        CreateMap<ProtoContracts.SnapshotAvailableItemInfo, Contracts.MtConnectSnapshotAvailableItemInfo>()
            .ForMember(x => x.Name, cfg => cfg.Ignore())
            .ForMember(x => x.ConfigNamespace, cfg => cfg.Ignore())
            .ForMember(x => x.ConfigFamily, cfg => cfg.Ignore())
            .ForMember(x => x.ConfigMachine, cfg => cfg.Ignore())
            .ForMember(x => x.ConfigCellGroup, cfg => cfg.Ignore());
        // For Okuma only IoMapSoftKeys is ignored, so the other members are matched by name from
        // the base message.
        CreateMap<Contracts.OkumaSnapshotAvailableItemInfo, ProtoContracts.OkumaSnapshotAvailableItemInfo>()
            .ForMember(x => x.Base, cfg => cfg.MapFrom(y => y));
        CreateMap<ProtoContracts.SnapshotAvailableItemInfo, Contracts.OkumaSnapshotAvailableItemInfo>()
            .ForMember(x => x.IoMapSoftKeys, cfg => cfg.Ignore());
        CreateMap<Contracts.SiemensSnapshotAvailableItemInfo, ProtoContracts.SiemensSnapshotAvailableItemInfo>()
            .ForMember(x => x.Base, cfg => cfg.MapFrom(y => y));
        // Name, Address and DataType are left unset when mapping the base message into a Siemens
        // item.
        CreateMap<ProtoContracts.SnapshotAvailableItemInfo, Contracts.SiemensSnapshotAvailableItemInfo>()
            .ForMember(x => x.Name, cfg => cfg.Ignore())
            .ForMember(x => x.Address, cfg => cfg.Ignore())
            .ForMember(x => x.DataType, cfg => cfg.Ignore());

        // Configuration-info pairs repeat the Base pattern, with SnapshotConfigurationBaseInfo as
        // the shared incoming source.
        CreateMap<Contracts.OpcUaSnapshotConfigurationInfo, ProtoContracts.OpcUaSnapshotConfigurationInfo>()
            .ForMember(x => x.Base, cfg => cfg.MapFrom(y => y));
        // For example, mapping a base message to OpcUa leaves ReadBatchSize,
        // TimeoutHintMilliseconds, ReadRules and Items unchanged.
        CreateMap<ProtoContracts.SnapshotConfigurationBaseInfo, Contracts.OpcUaSnapshotConfigurationInfo>()
            .ForMember(x => x.ReadBatchSize, cfg => cfg.Ignore())
            .ForMember(x => x.TimeoutHintMilliseconds, cfg => cfg.Ignore())
            .ForMember(x => x.ReadRules, cfg => cfg.Ignore())
            .ForMember(x => x.Items, cfg => cfg.Ignore());
        CreateMap<Contracts.DornierSnapshotConfigurationInfo, ProtoContracts.DornierSnapshotConfigurationInfo>()
            .ForMember(x => x.Base, cfg => cfg.MapFrom(y => y));
        // Dornier ignores Items along with its update interval and watchdog threshold.
        CreateMap<ProtoContracts.SnapshotConfigurationBaseInfo, Contracts.DornierSnapshotConfigurationInfo>()
            .ForMember(x => x.Items, cfg => cfg.Ignore())
            .ForMember(x => x.SnapshotItemsUpdateInterval, cfg => cfg.Ignore())
            .ForMember(x => x.WatchdogFailureThreshold, cfg => cfg.Ignore());
        CreateMap<Contracts.FanucSnapshotConfigurationInfo, ProtoContracts.FanucSnapshotConfigurationInfo>()
            .ForMember(x => x.Base, cfg => cfg.MapFrom(y => y));
        // Fanuc ignores its update period, watchdog timeout, index bounds and dependent arguments.
        CreateMap<ProtoContracts.SnapshotConfigurationBaseInfo, Contracts.FanucSnapshotConfigurationInfo>()
            .ForMember(x => x.ItemUpdatePeriod, cfg => cfg.Ignore())
            .ForMember(x => x.WatchdogPingTimeout, cfg => cfg.Ignore())
            .ForMember(x => x.DataIndexesBounds, cfg => cfg.Ignore())
            .ForMember(x => x.DependentArguments, cfg => cfg.Ignore());
        CreateMap<Contracts.HaasMnetSnapshotConfigurationInfo, ProtoContracts.HaasMnetSnapshotConfigurationInfo>()
            .ForMember(x => x.Base, cfg => cfg.MapFrom(y => y));
        // Haas Mnet ignores Items and both update intervals.
        CreateMap<ProtoContracts.SnapshotConfigurationBaseInfo, Contracts.HaasMnetSnapshotConfigurationInfo>()
            .ForMember(x => x.Items, cfg => cfg.Ignore())
            .ForMember(x => x.ItemsFullUpdateInterval, cfg => cfg.Ignore())
            .ForMember(x => x.ItemsUpdateInterval, cfg => cfg.Ignore());
        CreateMap<Contracts.HaasNextGenerationSnapshotConfigurationInfo, ProtoContracts.HaasNextGenerationSnapshotConfigurationInfo>()
            .ForMember(x => x.Base, cfg => cfg.MapFrom(y => y));
        // Haas next-generation ignores Items and the full-update interval only.
        CreateMap<ProtoContracts.SnapshotConfigurationBaseInfo, Contracts.HaasNextGenerationSnapshotConfigurationInfo>()
            .ForMember(x => x.Items, cfg => cfg.Ignore())
            .ForMember(x => x.ItemsFullUpdateInterval, cfg => cfg.Ignore());
        CreateMap<Contracts.HaasSerialSnapshotConfigurationInfo, ProtoContracts.HaasSerialSnapshotConfigurationInfo>()
            .ForMember(x => x.Base, cfg => cfg.MapFrom(y => y));
        // Haas serial ignores Items and RequestTimeout, the last incoming map in the constructor.
        CreateMap<ProtoContracts.SnapshotConfigurationBaseInfo, Contracts.HaasSerialSnapshotConfigurationInfo>()
            .ForMember(x => x.Items, cfg => cfg.Ignore())
            .ForMember(x => x.RequestTimeout, cfg => cfg.Ignore());
    }
}
