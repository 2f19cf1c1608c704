/*
 * Configures AutoMapper conversions between the two gRPC message types, DriverConfigurationInfo
 * and DriverStructureInfo, and the per-driver contract classes. Most maps assign the whole
 * contract object to one driver-specific member of the message, so a single message type can carry
 * any driver's data in its own slot. Where ReverseMap is chained, the ForMember calls after it
 * apply to the message-to-contract direction and name contract members that are left unassigned.
 * All maps are registered in the constructor, so they take effect once the profile is added to a
 * mapper configuration.
 */
using AutoMapper;

using Lanlafen.DORSANEX.Contracts;

using DriverConfigurationInfo = Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverConfigurationInfo;
using DriverStructureInfo = Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverStructureInfo;

namespace Lanlafen.DORSANEX.Grpc.Mapping
{
  public class ProtoMappingProfile : Profile
  {
    public ProtoMappingProfile()
    {
      // Only the message-to-OPC UA direction is defined here. The port, asset, program transfer,
      // user identity and availability members listed are not filled from the message, so they
      // keep whatever value the new destination object starts with.
      CreateMap<DriverConfigurationInfo, OpcUaDriverConfigurationInfo>()
        .ForMember(x => x.DeviceBounds, cfg => cfg.Ignore())
        .ForMember(x => x.Port, cfg => cfg.Ignore())
        .ForMember(x => x.QueryPort, cfg => cfg.Ignore())
        .ForMember(x => x.DataFilesPort, cfg => cfg.Ignore())
        .ForMember(x => x.ScriptPort, cfg => cfg.Ignore())
        .ForMember(x => x.MiscPort, cfg => cfg.Ignore())
        .ForMember(x => x.AssetInfo, cfg => cfg.Ignore())
        .ForMember(x => x.ProgramTransformConfigExtensions, cfg => cfg.Ignore())
        .ForMember(x => x.ProgramDownloadConfig, cfg => cfg.Ignore())
        .ForMember(x => x.ProgramUploadConfig, cfg => cfg.Ignore())
        .ForMember(x => x.UserIdentityConfig, cfg => cfg.Ignore())
        .ForMember(x => x.DeviceAvailabilityConfigExtensions, cfg => cfg.Ignore());

      // The Ignore calls after ReverseMap belong to the reversed map. Mapping a message back
      // therefore yields a Siemens Sl7 contract without password, port, service flags or drive
      // scan times.
      CreateMap<SiemensOperateSl7DriverConfigurationInfo, DriverConfigurationInfo>()
        .ForMember(x => x.SiemensOperateSl7Data, x => x.MapFrom(y => y))
        .ReverseMap()
        .ForMember(x => x.Password, cfg => cfg.Ignore())
        .ForMember(x => x.Port, cfg => cfg.Ignore())
        .ForMember(x => x.UseFagorComService, cfg => cfg.Ignore())
        .ForMember(x => x.UseSrzaService, cfg => cfg.Ignore())
        .ForMember(x => x.TimeToScanFileSystemRoot, cfg => cfg.Ignore())
        .ForMember(x => x.TimeToScanDriveS, cfg => cfg.Ignore())
        .ForMember(x => x.TimeToScanDriveF, cfg => cfg.Ignore())
        .ForMember(x => x.TimeToScanDriveN, cfg => cfg.Ignore());
      
      CreateMap<SiemensOperateSldDriverConfigurationInfo, DriverConfigurationInfo>()
        .ForMember(x => x.SiemensOperateSldData, x => x.MapFrom(y => y))
        .ReverseMap()
        .ForMember(x => x.Password, cfg => cfg.Ignore())
        .ForMember(x => x.Port, cfg => cfg.Ignore())
        .ForMember(x => x.UserName, cfg => cfg.Ignore())
        .ForMember(x => x.Domain, cfg => cfg.Ignore())
        .ForMember(x => x.RestrictConnections, cfg => cfg.Ignore());

      // On the way back from the message, Channels is not filled.
      CreateMap<VirtualDriverConfigurationInfo, DriverConfigurationInfo>()
        .ForMember(x => x.VirtualData, x => x.MapFrom(y => y))
        .ReverseMap()
        .ForMember(x => x.Channels, cfg => cfg.Ignore());

      // The Dornier, Mayer and Cie, Mazak and Mitsubishi maps have no ReverseMap. Those structures
      // can be written into the message but cannot be read back through this profile.
      CreateMap<DornierDriverStructureInfo, DriverStructureInfo>()
        .ForMember(x => x.DornierData, x => x.MapFrom(y => y));

      CreateMap<FanucDriverStructureInfo, DriverStructureInfo>()
        .ForMember(x => x.FanucData, x => x.MapFrom(y => y))
        .ReverseMap()
        .ForMember(x => x.Macro, cfg => cfg.Ignore())
        .ForMember(x => x.KarelVariablesValue, cfg => cfg.Ignore());

      CreateMap<HaasMnetDriverStructureInfo, DriverStructureInfo>()
        .ForMember(x => x.HaasMnetData, x => x.MapFrom(y => y))
        .ReverseMap()
        .ForMember(x => x.HaasKeyDescription, cfg => cfg.Ignore());
      
      CreateMap<HaasNextGenerationDriverStructureInfo, DriverStructureInfo>()
        .ForMember(x => x.HaasNextGenerationData, x => x.MapFrom(y => y))
        .ReverseMap()
        .ForMember(x => x.RecordDescription, cfg => cfg.Ignore());
      
      CreateMap<HaasSerialDriverStructureInfo, DriverStructureInfo>()
        .ForMember(x => x.HaasSerialData, x => x.MapFrom(y => y))
        .ReverseMap()
        .ForMember(x => x.HaasKeyDescription, cfg => cfg.Ignore());
      
      // Both the Ifm and MtConnect reverse maps skip SnapshotAvailableItems.
      CreateMap<IfmDriverStructureInfo, DriverStructureInfo>()
        .ForMember(x => x.IfmData, x => x.MapFrom(y => y))
        .ReverseMap()
        .ForMember(x => x.SnapshotAvailableItems, cfg => cfg.Ignore());
      
      CreateMap<MayerAndCieDriverStructureInfo, DriverStructureInfo>()
        .ForMember(x => x.MayerAndCieData, x => x.MapFrom(y => y));
      
      CreateMap<MazakDriverStructureInfo, DriverStructureInfo>()
        .ForMember(x => x.MazakData, x => x.MapFrom(y => y));
      
      CreateMap<MitsubishiDriverStructureInfo, DriverStructureInfo>()
        .ForMember(x => x.MitsubishiData, x => x.MapFrom(y => y));
      
      CreateMap<MtConnectDriverStructureInfo, DriverStructureInfo>()
        .ForMember(x => x.MtConnectData, x => x.MapFrom(y => y))
        .ReverseMap()
        .ForMember(x => x.SnapshotAvailableItems, cfg => cfg.Ignore());
    }
  }
}
