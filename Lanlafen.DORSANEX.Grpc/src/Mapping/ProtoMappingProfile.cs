/*
 * Registers AutoMapper maps that carry the Lanlafen.DORSANEX.Contracts model to the gRPC
 * ProtoContracts messages and back, for detect requests, driver configurations, driver structures,
 * snapshot settings, program transfer settings, node and read rules, and state providers and
 * triggers. Each contract-to-proto map for a concrete type uses IncludeBase so it inherits the
 * member configuration of the map between the two base types. Each proto-to-contract map starts
 * from the proto base type. It either reads fields that the base message exposes directly, or
 * casts the source to the concrete proto type, which throws InvalidCastException when the runtime
 * type differs. String-coded enums are turned back with Enum.Parse, and numeric widths are changed
 * with explicit casts. The profile holds no state and only declares configuration, which
 * AutoMapper reads when its configuration is built.
 */
using System;
using System.IO.Ports;
using System.Linq;
using AutoMapper;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.Grpc.Mapping
{
  /// <summary>
  /// Профиль маппинга
  /// </summary>
  public class ProtoMappingProfile : Profile
  {
    /// <summary>
    /// Конструктор 
    /// </summary>
    public ProtoMappingProfile()
    {
      // Contract-to-proto map for the Ethernet detect request. IncludeBase reuses the member setup
      // of the DetectRequestInfo base pair, so only members special to this type would need to be
      // listed.
      CreateMap<EthernetDetectRequestInfo, ProtoContracts.EthernetDetectRequestInfo>()
        .IncludeBase<EthernetDetectRequestInfo, ProtoContracts.DetectRequestInfo>();

      // Reads straight from the proto base DetectRequestInfo with no cast, so that message carries
      // the Ethernet fields itself. Each driver-kind string goes through
      // Enum.Parse<EthernetDriverKind>, which is case-sensitive; an unknown or empty string throws
      // ArgumentException and stops the whole map. Each port is cast to ushort. If the source
      // element is wider than 16 bits, the default unchecked cast keeps only the low 16 bits, so
      // 70000 becomes 4464. An empty source list gives an empty array, not null.
      CreateMap<Lanlafen.DORSANEX.Grpc.ProtoContracts.DetectRequestInfo, Lanlafen.DORSANEX.Contracts.EthernetDetectRequestInfo>()
        .ForMember(dest => dest.EthernetDriverKinds, opt => opt.MapFrom(src => src.EthernetDriverKinds.Select(x => Enum.Parse<EthernetDriverKind>(x)).ToArray()))
        .ForMember(dest => dest.IpAddresses, opt => opt.MapFrom(src => src.IpAddresses.ToArray()))
        .ForMember(dest => dest.Ports, opt => opt.MapFrom(src => src.Ports.Select(port => (ushort) port).ToArray()));

      // Contract-to-proto map for the serial detect request, inheriting the base DetectRequestInfo
      // member setup through IncludeBase.
      CreateMap<SerialDetectRequestInfo, ProtoContracts.SerialDetectRequestInfo>()
        .IncludeBase<SerialDetectRequestInfo, ProtoContracts.DetectRequestInfo>();

      // Turns the proto base message into a serial detect request where most serial settings are
      // optional. An empty Parity, Handshake or StopBits string becomes null instead of reaching
      // Enum.Parse, and a DataBits or BaudRate of zero also becomes null. So Parity "" gives null
      // and "Even" gives Parity.Even, while BaudRate 0 gives null and 9600 gives 9600. DriverKind
      // has no such guard, so an empty or unknown value throws ArgumentException.
      CreateMap<Lanlafen.DORSANEX.Grpc.ProtoContracts.DetectRequestInfo, Lanlafen.DORSANEX.Contracts.SerialDetectRequestInfo>()
        .ForMember(dest => dest.DriverKind, opt => opt.MapFrom(src => Enum.Parse<SerialDriverKind>(src.DriverKind)))
        .ForMember(dest => dest.Parity, opt => opt.MapFrom(src => string.IsNullOrEmpty(src.Parity) ? (Parity?) null : Enum.Parse<Parity>(src.Parity)))
        .ForMember(dest => dest.Handshake, opt => opt.MapFrom(src => string.IsNullOrEmpty(src.Handshake) ? (Handshake?) null : Enum.Parse<Handshake>(src.Handshake)))
        .ForMember(dest => dest.StopBits, opt => opt.MapFrom(src => string.IsNullOrEmpty(src.StopBits) ? (StopBits?) null : Enum.Parse<StopBits>(src.StopBits)))
        .ForMember(dest => dest.DataBits, opt => opt.MapFrom(src => src.DataBits == default ? (int?) null : (int) src.DataBits))
        .ForMember(dest => dest.BaudRate, opt => opt.MapFrom(src => src.BaudRate == default ? (int?) null : (int) src.BaudRate));


      // Contract-to-proto map for the Dornier driver configuration, reusing the
      // DriverConfigurationInfo base pair setup.
      CreateMap<Lanlafen.DORSANEX.Contracts.DornierDriverConfigurationInfo, Lanlafen.DORSANEX.Grpc.ProtoContracts.DornierDriverConfigurationInfo>()
        .IncludeBase<DornierDriverConfigurationInfo, ProtoContracts.DriverConfigurationInfo>();

      // Every Dornier field is listed explicitly with no parse or cast, so each value is handed to
      // AutoMapper unchanged. That differs from the Fanuc map below, where several numbers are
      // cast by hand.
      CreateMap<Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverConfigurationInfo, Lanlafen.DORSANEX.Contracts.DornierDriverConfigurationInfo>()
        .ForMember(dest => dest.IpAddress, opt => opt.MapFrom(src => src.IpAddress))
        .ForMember(dest => dest.PortNumber, opt => opt.MapFrom(src => src.PortNumber))
        .ForMember(dest => dest.DelayMilliseconds, opt => opt.MapFrom(src => src.DelayMilliseconds))
        .ForMember(dest => dest.Password, opt => opt.MapFrom(src => src.Password))
        .ForMember(dest => dest.IsUnitsInInch, opt => opt.MapFrom(src => src.IsUnitsInInch))
        .ForMember(dest => dest.MaximumInactivityIntervalSeconds, opt => opt.MapFrom(src => src.MaximumInactivityIntervalSeconds))
        .ForMember(dest => dest.MaximumConnectionAttemptCount, opt => opt.MapFrom(src => src.MaximumConnectionAttemptCount))
        .ForMember(dest => dest.VerificationIntervalSeconds, opt => opt.MapFrom(src => src.VerificationIntervalSeconds))
        .ForMember(dest => dest.HeartbeatIntervalSeconds, opt => opt.MapFrom(src => src.HeartbeatIntervalSeconds));


      // Contract-to-proto map for the Fanuc driver configuration, reusing the
      // DriverConfigurationInfo base pair setup.
      CreateMap<Lanlafen.DORSANEX.Contracts.FanucDriverConfigurationInfo, Lanlafen.DORSANEX.Grpc.ProtoContracts.FanucDriverConfigurationInfo>()
        .IncludeBase<FanucDriverConfigurationInfo, ProtoContracts.DriverConfigurationInfo>();

      // Numeric fields are converted with explicit casts: the port becomes ushort, the intervals,
      // counts and X/Y/Z origins become int, and MaximumInactivityIntervalSeconds becomes double.
      // The three default type fields arrive as strings and are parsed into FanucCncType,
      // FanucModel and FanucMtType. Any empty or unknown name among them throws ArgumentException,
      // so a proto message without these set cannot be mapped.
      CreateMap<Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverConfigurationInfo, Lanlafen.DORSANEX.Contracts.FanucDriverConfigurationInfo>()
        .ForMember(dest => dest.IpAddress, opt => opt.MapFrom(src => src.IpAddress))
        .ForMember(dest => dest.PortNumber, opt => opt.MapFrom(src => (ushort) src.PortNumber))
        .ForMember(dest => dest.DelayMilliseconds, opt => opt.MapFrom(src => (int) src.DelayMilliseconds))
        .ForMember(dest => dest.VerificationIntervalSeconds, opt => opt.MapFrom(src => (int) src.VerificationIntervalSeconds))
        .ForMember(dest => dest.MaximumInactivityIntervalSeconds, opt => opt.MapFrom(src => (double) src.MaximumInactivityIntervalSeconds))
        .ForMember(dest => dest.MaximumConnectionAttemptCount, opt => opt.MapFrom(src => (int) src.MaximumConnectionAttemptCount))
        .ForMember(dest => dest.DefaultCncType, opt => opt.MapFrom(src => Enum.Parse<FanucCncType>(src.DefaultCncType)))
        .ForMember(dest => dest.DefaultModelType, opt => opt.MapFrom(src => Enum.Parse<FanucModel>(src.DefaultModelType)))
        .ForMember(dest => dest.DefaultMtType, opt => opt.MapFrom(src => Enum.Parse<FanucMtType>(src.DefaultMtType)))
        .ForMember(dest => dest.OriginX, opt => opt.MapFrom(src => (int) src.OriginX))
        .ForMember(dest => dest.OriginY, opt => opt.MapFrom(src => (int) src.OriginY))
        .ForMember(dest => dest.OriginZ, opt => opt.MapFrom(src => (int) src.OriginZ));

      // Contract-to-proto map for the Haas Mnet driver configuration, reusing the base pair setup.
      CreateMap<Lanlafen.DORSANEX.Contracts.HaasMnetDriverConfigurationInfo, Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasMnetDriverConfigurationInfo>()
        .IncludeBase<HaasMnetDriverConfigurationInfo, ProtoContracts.DriverConfigurationInfo>();

      // Only the IP address is configured explicitly. Any other member of the destination is left
      // to AutoMapper's name-matching convention.
      CreateMap<Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverConfigurationInfo, Lanlafen.DORSANEX.Contracts.HaasMnetDriverConfigurationInfo>()
        .ForMember(dest => dest.IpAddress, opt => opt.MapFrom(src => src.IpAddress));

      // Contract-to-proto map for the Haas next-generation driver configuration, reusing the base
      // pair setup.
      CreateMap<Lanlafen.DORSANEX.Contracts.HaasNextGenerationDriverConfigurationInfo, Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasNextGenerationDriverConfigurationInfo>()
        .IncludeBase<HaasNextGenerationDriverConfigurationInfo, ProtoContracts.DriverConfigurationInfo>();

      // The IP address is copied as-is, and the port is narrowed to ushort by an explicit cast.
      CreateMap<Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverConfigurationInfo, Lanlafen.DORSANEX.Contracts.HaasNextGenerationDriverConfigurationInfo>()
        .ForMember(dest => dest.IpAddress, opt => opt.MapFrom(src => src.IpAddress))
        .ForMember(dest => dest.PortNumber, opt => opt.MapFrom(src => (ushort) src.PortNumber));

      // Contract-to-proto map for the Haas serial driver configuration, reusing the base pair
      // setup.
      CreateMap<Lanlafen.DORSANEX.Contracts.HaasSerialDriverConfigurationInfo, Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasSerialDriverConfigurationInfo>()
        .IncludeBase<HaasSerialDriverConfigurationInfo, ProtoContracts.DriverConfigurationInfo>();

      // ComPortName is filled from the proto field PortName because the names differ. Unlike the
      // serial detect request map, Parity, StopBits, Handshake and ConnectionType have no
      // empty-string guard. Every one of them must hold a valid enum name, or Enum.Parse throws.
      // DataBits, BaudRate and MinRequestInterval are cast to int, and a zero stays zero here
      // rather than becoming null.
      CreateMap<Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverConfigurationInfo, Lanlafen.DORSANEX.Contracts.HaasSerialDriverConfigurationInfo>()
        .ForMember(dest => dest.ComPortName, opt => opt.MapFrom(src => src.PortName))
        .ForMember(dest => dest.ConnectionType, opt => opt.MapFrom(src => Enum.Parse<SerialConnectionType>(src.ConnectionType)))
        .ForMember(dest => dest.DataBits, opt => opt.MapFrom(src => (int) src.DataBits))
        .ForMember(dest => dest.Parity, opt => opt.MapFrom(src => Enum.Parse<Parity>(src.Parity)))
        .ForMember(dest => dest.BaudRate, opt => opt.MapFrom(src => (int) src.BaudRate))
        .ForMember(dest => dest.StopBits, opt => opt.MapFrom(src => Enum.Parse<StopBits>(src.StopBits)))
        .ForMember(dest => dest.Handshake, opt => opt.MapFrom(src => Enum.Parse<Handshake>(src.Handshake)))
        .ForMember(dest => dest.MinRequestInterval, opt => opt.MapFrom(src => (int) src.MinRequestInterval));

      // Contract-to-proto map for the Ifm driver configuration, reusing the base pair setup.
      CreateMap<Lanlafen.DORSANEX.Contracts.IfmDriverConfigurationInfo, Lanlafen.DORSANEX.Grpc.ProtoContracts.IfmDriverConfigurationInfo>()
        .IncludeBase<IfmDriverConfigurationInfo, ProtoContracts.DriverConfigurationInfo>();

      // Each delay is cast to short. If the source element is wider, the unchecked cast wraps, so
      // 40000 becomes -25536. The port is narrowed to ushort in the same way.
      CreateMap<Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverConfigurationInfo, Lanlafen.DORSANEX.Contracts.IfmDriverConfigurationInfo>()
        .ForMember(dest => dest.IpAddress, opt => opt.MapFrom(src => src.IpAddress))
        .ForMember(dest => dest.PortNumber, opt => opt.MapFrom(src => (ushort) src.PortNumber))
        .ForMember(dest => dest.Delays, opt => opt.MapFrom(src => src.Delays.Select(item => (short) item).ToArray()));

      // Contract-to-proto map for the Mayer and Cie driver configuration, reusing the base pair
      // setup.
      CreateMap<Lanlafen.DORSANEX.Contracts.MayerAndCieDriverConfigurationInfo, Lanlafen.DORSANEX.Grpc.ProtoContracts.MayerAndCieDriverConfigurationInfo>()
        .IncludeBase<MayerAndCieDriverConfigurationInfo, ProtoContracts.DriverConfigurationInfo>();

      // Copies the IP address and narrows the port number to ushort.
      CreateMap<Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverConfigurationInfo, Lanlafen.DORSANEX.Contracts.MayerAndCieDriverConfigurationInfo>()
        .ForMember(dest => dest.IpAddress, opt => opt.MapFrom(src => src.IpAddress))
        .ForMember(dest => dest.PortNumber, opt => opt.MapFrom(src => (ushort) src.PortNumber));

      // Contract-to-proto map for the Mazak driver configuration, reusing the base pair setup.
      CreateMap<Lanlafen.DORSANEX.Contracts.MazakDriverConfigurationInfo, Lanlafen.DORSANEX.Grpc.ProtoContracts.MazakDriverConfigurationInfo>()
        .IncludeBase<MazakDriverConfigurationInfo, ProtoContracts.DriverConfigurationInfo>();

      // Copies the IP address and narrows the port number to ushort.
      CreateMap<Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverConfigurationInfo, Lanlafen.DORSANEX.Contracts.MazakDriverConfigurationInfo>()
        .ForMember(dest => dest.IpAddress, opt => opt.MapFrom(src => src.IpAddress))
        .ForMember(dest => dest.PortNumber, opt => opt.MapFrom(src => (ushort) src.PortNumber));

      // Contract-to-proto map for the Mitsubishi driver configuration, reusing the base pair
      // setup.
      CreateMap<Lanlafen.DORSANEX.Contracts.MitsubishiDriverConfigurationInfo, Lanlafen.DORSANEX.Grpc.ProtoContracts.MitsubishiDriverConfigurationInfo>()
        .IncludeBase<MitsubishiDriverConfigurationInfo, ProtoContracts.DriverConfigurationInfo>();

      // Copies the IP address and narrows the port number to ushort.
      CreateMap<Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverConfigurationInfo, Lanlafen.DORSANEX.Contracts.MitsubishiDriverConfigurationInfo>()
        .ForMember(dest => dest.IpAddress, opt => opt.MapFrom(src => src.IpAddress))
        .ForMember(dest => dest.PortNumber, opt => opt.MapFrom(src => (ushort) src.PortNumber));


      // Contract-to-proto map for the MtConnect driver configuration, reusing the base pair setup.
      CreateMap<Lanlafen.DORSANEX.Contracts.MtConnectDriverConfigurationInfo, Lanlafen.DORSANEX.Grpc.ProtoContracts.MtConnectDriverConfigurationInfo>()
        .IncludeBase<MtConnectDriverConfigurationInfo, ProtoContracts.DriverConfigurationInfo>();

      // Only the IP address is set explicitly. Other destination members follow name matching.
      CreateMap<Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverConfigurationInfo, Lanlafen.DORSANEX.Contracts.MtConnectDriverConfigurationInfo>()
        .ForMember(dest => dest.IpAddress, opt => opt.MapFrom(src => src.IpAddress));

      // Contract-to-proto map for the Okuma driver configuration, reusing the base pair setup.
      CreateMap<Lanlafen.DORSANEX.Contracts.OkumaDriverConfigurationInfo, Lanlafen.DORSANEX.Grpc.ProtoContracts.OkumaDriverConfigurationInfo>()
        .IncludeBase<OkumaDriverConfigurationInfo, ProtoContracts.DriverConfigurationInfo>();

      // MachineType is parsed from the proto string field ModelType, not from a field of the same
      // name. An empty or unknown name throws ArgumentException. The port is narrowed to ushort.
      CreateMap<Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverConfigurationInfo, Lanlafen.DORSANEX.Contracts.OkumaDriverConfigurationInfo>()
        .ForMember(dest => dest.IpAddress, opt => opt.MapFrom(src => src.IpAddress))
        .ForMember(dest => dest.PortNumber, opt => opt.MapFrom(src => (ushort) src.PortNumber))
        .ForMember(dest => dest.MachineType, opt => opt.MapFrom(src => Enum.Parse<MachineType>(src.ModelType)));

      // Builds the proto OneOf wrapper for a user identity by handing the same source object back
      // to the mapper. The derived-type maps declared with Include on the next map can then select
      // the concrete proto message from the source's runtime type. ForAllMembers Ignore keeps
      // AutoMapper from copying members onto the object that this construction returns.
      CreateMap<Lanlafen.DORSANEX.Contracts.OpcUaUserIdentityConfig, Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaUserIdentityConfigOneOf>()
        .ConstructUsing((src, context) => context.Mapper.Map<Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaUserIdentityConfigOneOf>(src))
        .ForAllMembers(opt => opt.Ignore());
      // Declares the concrete identity pairs, anonymous and user-name, under the
      // contract-base-to-OneOf pair. This lets a contract identity of either concrete type be
      // resolved to its own proto message.
      CreateMap<Lanlafen.DORSANEX.Contracts.OpcUaUserIdentityConfig, Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaUserIdentityConfigOneOf>()
        .Include<OpcUaAnonymousIdentityConfig, ProtoContracts.OpcUaAnonymousIdentityConfig>()
        .Include<OpcUaUserNameIdentityConfig, ProtoContracts.OpcUaUserNameIdentityConfig>();

      // Proto-to-contract direction for the identity OneOf. The contract object is constructed by
      // mapping the same source to the contract base type. All members are ignored so the
      // constructed object is returned untouched.
      CreateMap<Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaUserIdentityConfigOneOf, Lanlafen.DORSANEX.Contracts.OpcUaUserIdentityConfig>()
        .ConstructUsing((src, context) => context.Mapper.Map<Lanlafen.DORSANEX.Contracts.OpcUaUserIdentityConfig>(src))
        .ForAllMembers(opt => opt.Ignore());

      // Contract-to-proto map for the anonymous identity. It inherits the identity base pair setup
      // and lists no fields of its own.
      CreateMap<Lanlafen.DORSANEX.Contracts.OpcUaAnonymousIdentityConfig, Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaAnonymousIdentityConfig>()
        .IncludeBase<OpcUaAnonymousIdentityConfig, ProtoContracts.OpcUaUserIdentityConfig>();

      // Builds a user-name identity from the proto identity base by casting the source to the
      // proto user-name message for Login and Password. A source of any other concrete type throws
      // InvalidCastException.
      CreateMap<ProtoContracts.OpcUaUserIdentityConfig, Lanlafen.DORSANEX.Contracts.OpcUaUserNameIdentityConfig>()
        .ForMember(dest => dest.Login, opt => opt.MapFrom(src => ((ProtoContracts.OpcUaUserNameIdentityConfig) src).Login))
        .ForMember(dest => dest.Password, opt => opt.MapFrom(src => ((ProtoContracts.OpcUaUserNameIdentityConfig) src).Password));

      // Contract-to-proto map for the user-name identity, reusing the identity base pair setup.
      CreateMap<Lanlafen.DORSANEX.Contracts.OpcUaUserNameIdentityConfig, Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaUserNameIdentityConfig>()
        .IncludeBase<OpcUaUserNameIdentityConfig, ProtoContracts.OpcUaUserIdentityConfig>();


      // Same OneOf construction as for identities: the mapper is called again with the same source
      // to build the proto availability wrapper, and every member is ignored afterwards.
      CreateMap<Contracts.DeviceAvailabilityConfigExtension, Lanlafen.DORSANEX.Grpc.ProtoContracts.DeviceAvailabilityConfigExtensionOneOf>()
        .ConstructUsing((src, context) => context.Mapper.Map<Lanlafen.DORSANEX.Grpc.ProtoContracts.DeviceAvailabilityConfigExtensionOneOf>(src))
        .ForAllMembers(opt => opt.Ignore());
      // Lists the three concrete availability kinds, connected, script and state machine, so that
      // each resolves to its own proto message.
      CreateMap<Contracts.DeviceAvailabilityConfigExtension, Lanlafen.DORSANEX.Grpc.ProtoContracts.DeviceAvailabilityConfigExtensionOneOf>()
        .Include<DeviceAvailabilityByConnectedConfig, ProtoContracts.DeviceAvailabilityByConnectedConfig>()
        .Include<DeviceAvailabilityByScriptConfig, ProtoContracts.DeviceAvailabilityByScriptConfig>()
        .Include<DeviceAvailabilityByStateMachineConfig, ProtoContracts.DeviceAvailabilityByStateMachineConfig>();


      // Proto-to-contract direction for the availability OneOf. It builds the contract object by
      // mapping the same source to the contract base type, and all members are ignored.
      CreateMap<Lanlafen.DORSANEX.Grpc.ProtoContracts.DeviceAvailabilityConfigExtensionOneOf, Contracts.DeviceAvailabilityConfigExtension>()
        .ConstructUsing((src, context) => context.Mapper.Map<Lanlafen.DORSANEX.Contracts.DeviceAvailabilityConfigExtension>(src))
        .ForAllMembers(opt => opt.Ignore());

      // Contract-to-proto map for availability by connection state, inheriting the
      // DeviceAvailabilityBase pair setup.
      CreateMap<Contracts.DeviceAvailabilityByConnectedConfig, Lanlafen.DORSANEX.Grpc.ProtoContracts.DeviceAvailabilityByConnectedConfig>()
        .IncludeBase<Contracts.DeviceAvailabilityByConnectedConfig, ProtoContracts.DeviceAvailabilityBase>();


      // Reads ScriptName by casting the proto availability base to the script variant. Another
      // runtime type throws InvalidCastException.
      CreateMap<ProtoContracts.DeviceAvailabilityBase, Contracts.DeviceAvailabilityByScriptConfig>()
        .ForMember(dest => dest.ScriptName, opt => opt.MapFrom(src => ((ProtoContracts.DeviceAvailabilityByScriptConfig) src).ScriptName));

      // Contract-to-proto map for script-based availability, reusing the base pair setup.
      CreateMap<Contracts.DeviceAvailabilityByScriptConfig, Lanlafen.DORSANEX.Grpc.ProtoContracts.DeviceAvailabilityByScriptConfig>()
        .IncludeBase<Contracts.DeviceAvailabilityByScriptConfig, ProtoContracts.DeviceAvailabilityBase>();

      // Casts the proto availability base to the state-machine variant to read StateNames and
      // NodeDescriptor. That cast throws InvalidCastException if the source is another kind.
      CreateMap<ProtoContracts.DeviceAvailabilityBase, Contracts.DeviceAvailabilityByStateMachineConfig>()
        .ForMember(dest => dest.StateNames, opt => opt.MapFrom(src => ((ProtoContracts.DeviceAvailabilityByStateMachineConfig) src).StateNames))
        .ForMember(dest => dest.NodeDescriptor, opt => opt.MapFrom(src => ((ProtoContracts.DeviceAvailabilityByStateMachineConfig) src).NodeDescriptor));

      // Contract-to-proto map for state-machine availability, reusing the base pair setup.
      CreateMap<Contracts.DeviceAvailabilityByStateMachineConfig, Lanlafen.DORSANEX.Grpc.ProtoContracts.DeviceAvailabilityByStateMachineConfig>()
        .IncludeBase<Contracts.DeviceAvailabilityByStateMachineConfig, ProtoContracts.DeviceAvailabilityBase>();


      // Contract-to-proto map for the OPC UA driver configuration, reusing the
      // DriverConfigurationInfo base pair setup.
      CreateMap<OpcUaDriverConfigurationInfo, ProtoContracts.OpcUaDriverConfigurationInfo>()
        .IncludeBase<OpcUaDriverConfigurationInfo, ProtoContracts.DriverConfigurationInfo>();

      // The timeouts, the publication interval, the extension timeout and the iteration delay are
      // cast to int. The nested connection, device, program transform, download and upload
      // settings are passed through MapFrom unchanged, as are the identity and availability
      // objects. AutoMapper then maps each of them with the maps registered for their own types.
      CreateMap<ProtoContracts.DriverConfigurationInfo, OpcUaDriverConfigurationInfo>()
        .ForMember(dest => dest.ConnectionConfig, opt => opt.MapFrom(src => src.ConnectionConfig))
        .ForMember(dest => dest.SessionTimeout, opt => opt.MapFrom(src => (int) src.SessionTimeout))
        .ForMember(dest => dest.OperationTimeout, opt => opt.MapFrom(src => (int) src.OperationTimeout))
        .ForMember(dest => dest.FailedStateTimeout, opt => opt.MapFrom(src => (int) src.FailedStateTimeout))
        .ForMember(dest => dest.SubscriptionPublicationInterval, opt => opt.MapFrom(src => (int) src.SubscriptionPublicationInterval))
        .ForMember(dest => dest.SubscriptionExtensionTimeout, opt => opt.MapFrom(src => (int) src.SubscriptionExtensionTimeout))
        .ForMember(dest => dest.OperationIterationDelay, opt => opt.MapFrom(src => (int) src.OperationIterationDelay))
        .ForMember(dest => dest.DeviceInfo, opt => opt.MapFrom(src => src.DeviceInfo))
        .ForMember(dest => dest.ProgramTransform, opt => opt.MapFrom(src => src.ProgramTransform))
        .ForMember(dest => dest.ProgramDownload, opt => opt.MapFrom(src => src.ProgramDownload))
        .ForMember(dest => dest.ProgramUpload, opt => opt.MapFrom(src => src.ProgramUpload))
        .ForMember(dest => dest.UserIdentityConfig, opt => opt.MapFrom(src => src.UserIdentityConfig))
        .ForMember(dest => dest.Availability, opt => opt.MapFrom(src => src.Availability));

      // Contract-to-proto map for the Siemens Sl7 driver configuration, reusing the base pair
      // setup.
      CreateMap<SiemensOperateSl7DriverConfigurationInfo, ProtoContracts.SiemensOperateSl7DriverConfigurationInfo>()
        .IncludeBase<SiemensOperateSl7DriverConfigurationInfo, ProtoContracts.DriverConfigurationInfo>();

      // RemoteTsapValue is cast to int. The four delay and timeout values are cast to nullable
      // ushort, so a value that fits in 16 bits keeps its number. A wider source would wrap under
      // the unchecked cast; for example, 65537 becomes 1.
      CreateMap<ProtoContracts.DriverConfigurationInfo, SiemensOperateSl7DriverConfigurationInfo>()
        .ForMember(dest => dest.IpAddress, opt => opt.MapFrom(src => src.IpAddress))
        .ForMember(dest => dest.RemoteTsapValue, opt => opt.MapFrom(src => (int) src.RemoteTsapValue))
        .ForMember(dest => dest.IsPduSizeNegotiation, opt => opt.MapFrom(src => src.IsPduSizeNegotiation))
        .ForMember(dest => dest.RequestDelay, opt => opt.MapFrom(src => (ushort?) src.RequestDelay))
        .ForMember(dest => dest.TransformDelay, opt => opt.MapFrom(src => (ushort?) src.TransformDelay))
        .ForMember(dest => dest.ConnectionDelay, opt => opt.MapFrom(src => (ushort?) src.ConnectionDelay))
        .ForMember(dest => dest.ConnectionTimeout, opt => opt.MapFrom(src => (ushort?) src.ConnectionTimeout));

      // Contract-to-proto map for the Siemens Sld driver configuration, reusing the base pair
      // setup.
      CreateMap<SiemensOperateSldDriverConfigurationInfo, ProtoContracts.SiemensOperateSldDriverConfigurationInfo>()
        .IncludeBase<SiemensOperateSldDriverConfigurationInfo, ProtoContracts.DriverConfigurationInfo>();

      // Only the port is converted, by an int cast. The address, access token, session channel id
      // and channel flag are copied as-is.
      CreateMap<ProtoContracts.DriverConfigurationInfo, SiemensOperateSldDriverConfigurationInfo>()
        .ForMember(dest => dest.IpAddress, opt => opt.MapFrom(src => src.IpAddress))
        .ForMember(dest => dest.Port, opt => opt.MapFrom(src => (int) src.Port))
        .ForMember(dest => dest.AccessToken, opt => opt.MapFrom(src => src.AccessToken))
        .ForMember(dest => dest.SessionManagementChannelId, opt => opt.MapFrom(src => src.SessionManagementChannelId))
        .ForMember(dest => dest.IsProfiSdmChannelEnabled, opt => opt.MapFrom(src => src.IsProfiSdmChannelEnabled));

      // Contract-to-proto map for the virtual driver configuration, reusing the base pair setup.
      CreateMap<VirtualDriverConfigurationInfo, ProtoContracts.VirtualDriverConfigurationInfo>()
        .IncludeBase<VirtualDriverConfigurationInfo, ProtoContracts.DriverConfigurationInfo>();

      // The channel collection is handed over as-is, and AutoMapper maps its elements with
      // whatever map exists for their type.
      CreateMap<ProtoContracts.DriverConfigurationInfo, VirtualDriverConfigurationInfo>()
        .ForMember(dest => dest.Channels, opt => opt.MapFrom(src => src.Channels));


      // Contract-to-proto map for the Dornier driver structure, reusing the DriverStructureInfo
      // base pair setup.
      CreateMap<Contracts.DornierDriverStructureInfo, Lanlafen.DORSANEX.Grpc.ProtoContracts.DornierDriverStructureInfo>()
        .IncludeBase<DornierDriverStructureInfo, ProtoContracts.DriverStructureInfo>();


      // Contract-to-proto map for the Fanuc driver structure, reusing the base pair setup.
      CreateMap<Contracts.FanucDriverStructureInfo, Lanlafen.DORSANEX.Grpc.ProtoContracts.FanucDriverStructureInfo>()
        .IncludeBase<FanucDriverStructureInfo, ProtoContracts.DriverStructureInfo>();

      // Each Times entry arrives as a string and is parsed with int.Parse using the current
      // culture. So "15" gives 15, a non-numeric entry throws FormatException, and a number beyond
      // the int range throws OverflowException. DateAndTime is passed through unchanged.
      CreateMap<Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverStructureInfo, Lanlafen.DORSANEX.Contracts.FanucDriverStructureInfo>()
        .ForMember(dest => dest.DateAndTime, opt => opt.MapFrom(src => src.DateAndTime))
        .ForMember(dest => dest.Times, opt => opt.MapFrom(src => src.Times.Select(int.Parse)));


      // Contract-to-proto map for the Haas Mnet driver structure, reusing the base pair setup.
      CreateMap<Contracts.HaasMnetDriverStructureInfo, Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasMnetDriverStructureInfo>()
        .IncludeBase<HaasMnetDriverStructureInfo, ProtoContracts.DriverStructureInfo>();

      // Only the alarm descriptions are read from the proto structure base.
      CreateMap<Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverStructureInfo, Contracts.HaasMnetDriverStructureInfo>()
        .ForMember(dest => dest.AlarmsDescriptions, opt => opt.MapFrom(src => src.AlarmsDescriptions));

      // Contract-to-proto map for the Haas next-generation driver structure, reusing the base pair
      // setup.
      CreateMap<Contracts.HaasNextGenerationDriverStructureInfo, Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasNextGenerationDriverStructureInfo>()
        .IncludeBase<HaasNextGenerationDriverStructureInfo, ProtoContracts.DriverStructureInfo>();

      // Only the alarm descriptions are mapped explicitly.
      CreateMap<Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverStructureInfo, Contracts.HaasNextGenerationDriverStructureInfo>()
        .ForMember(dest => dest.AlarmsDescriptions, opt => opt.MapFrom(src => src.AlarmsDescriptions));

      // Contract-to-proto map for the Haas serial driver structure, reusing the base pair setup.
      CreateMap<Contracts.HaasSerialDriverStructureInfo, Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasSerialDriverStructureInfo>()
        .IncludeBase<HaasSerialDriverStructureInfo, ProtoContracts.DriverStructureInfo>();

      // Only the alarm descriptions are mapped explicitly.
      CreateMap<Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverStructureInfo, Contracts.HaasSerialDriverStructureInfo>()
        .ForMember(dest => dest.AlarmsDescriptions, opt => opt.MapFrom(src => src.AlarmsDescriptions));


      // Contract-to-proto map for the Ifm driver structure, reusing the base pair setup.
      CreateMap<Contracts.IfmDriverStructureInfo, Lanlafen.DORSANEX.Grpc.ProtoContracts.IfmDriverStructureInfo>()
        .IncludeBase<IfmDriverStructureInfo, ProtoContracts.DriverStructureInfo>();

      // No member is configured, so every Ifm structure member is filled by AutoMapper's
      // name-matching convention from the proto base.
      CreateMap<Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverStructureInfo, Contracts.IfmDriverStructureInfo>();

      // Contract-to-proto map for the Mayer and Cie driver structure, reusing the base pair setup.
      CreateMap<Contracts.MayerAndCieDriverStructureInfo, Lanlafen.DORSANEX.Grpc.ProtoContracts.MayerAndCieDriverStructureInfo>()
        .IncludeBase<MayerAndCieDriverStructureInfo, ProtoContracts.DriverStructureInfo>();

      // Contract-to-proto map for the Mazak driver structure, reusing the base pair setup.
      CreateMap<Contracts.MazakDriverStructureInfo, Lanlafen.DORSANEX.Grpc.ProtoContracts.MazakDriverStructureInfo>()
        .IncludeBase<MazakDriverStructureInfo, ProtoContracts.DriverStructureInfo>();

      // Contract-to-proto map for the Mitsubishi driver structure, reusing the base pair setup.
      CreateMap<Contracts.MitsubishiDriverStructureInfo, Lanlafen.DORSANEX.Grpc.ProtoContracts.MitsubishiDriverStructureInfo>()
        .IncludeBase<MitsubishiDriverStructureInfo, ProtoContracts.DriverStructureInfo>();

      // Contract-to-proto map for the MtConnect driver structure, reusing the base pair setup.
      CreateMap<Contracts.MtConnectDriverStructureInfo, Lanlafen.DORSANEX.Grpc.ProtoContracts.MtConnectDriverStructureInfo>()
        .IncludeBase<MtConnectDriverStructureInfo, ProtoContracts.DriverStructureInfo>();

      // The item collection is taken straight from the proto structure base, with no cast.
      CreateMap<Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverStructureInfo, Contracts.MtConnectDriverStructureInfo>()
        .ForMember(dest => dest.Items, opt => opt.MapFrom(src => src.Items));


      // Contract-to-proto map for the Okuma driver structure, reusing the base pair setup.
      CreateMap<Contracts.OkumaDriverStructureInfo, Lanlafen.DORSANEX.Grpc.ProtoContracts.OkumaDriverStructureInfo>()
        .IncludeBase<OkumaDriverStructureInfo, ProtoContracts.DriverStructureInfo>();

      // The snapshot items are read directly from the proto structure base.
      CreateMap<Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverStructureInfo, Contracts.OkumaDriverStructureInfo>()
        .ForMember(dest => dest.SnapshotItems, opt => opt.MapFrom(src => src.SnapshotItems));

      // Contract-to-proto map for the OPC UA driver structure, reusing the base pair setup.
      CreateMap<Contracts.OpcUaDriverStructureInfo, Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaDriverStructureInfo>()
        .IncludeBase<OpcUaDriverStructureInfo, ProtoContracts.DriverStructureInfo>();

      // The node collection is read directly from the proto structure base, and its elements are
      // mapped by their own type maps.
      CreateMap<Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverStructureInfo, Contracts.OpcUaDriverStructureInfo>()
        .ForMember(dest => dest.Nodes, opt => opt.MapFrom(src => src.Nodes));

      // Contract-to-proto map for the Siemens driver structure, reusing the base pair setup.
      CreateMap<Contracts.SiemensDriverStructureInfo, Lanlafen.DORSANEX.Grpc.ProtoContracts.SiemensDriverStructureInfo>()
        .IncludeBase<SiemensDriverStructureInfo, ProtoContracts.DriverStructureInfo>();

      // The snapshot items and the computer IP are read directly from the proto structure base.
      CreateMap<Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverStructureInfo, Contracts.SiemensDriverStructureInfo>()
        .ForMember(dest => dest.SnapshotItems, opt => opt.MapFrom(src => src.SnapshotItems))
        .ForMember(dest => dest.ComputerIp, opt => opt.MapFrom(src => src.ComputerIp));

      // Contract-to-proto map for the Vse driver structure, reusing the base pair setup.
      CreateMap<Contracts.VseDriverStructureInfo, Lanlafen.DORSANEX.Grpc.ProtoContracts.VseDriverStructureInfo>()
        .IncludeBase<VseDriverStructureInfo, ProtoContracts.DriverStructureInfo>();

      // Only the alarm descriptions are mapped explicitly.
      CreateMap<Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverStructureInfo, Contracts.VseDriverStructureInfo>()
        .ForMember(dest => dest.AlarmsDescriptions, opt => opt.MapFrom(src => src.AlarmsDescriptions));


      // Contract-to-proto map for the gRPC event transport, reusing the EventTransportInfo base
      // pair setup.
      CreateMap<Contracts.GrpcEventTransportInfo, Lanlafen.DORSANEX.Grpc.ProtoContracts.GrpcEventTransportInfo>()
        .IncludeBase<GrpcEventTransportInfo, ProtoContracts.EventTransportInfo>();

      // The server URL and buffer size are read straight from the proto transport base.
      CreateMap<Lanlafen.DORSANEX.Grpc.ProtoContracts.EventTransportInfo, Contracts.GrpcEventTransportInfo>()
        .ForMember(dest => dest.ServerUrl, opt => opt.MapFrom(src => src.ServerUrl))
        .ForMember(dest => dest.BufferSize, opt => opt.MapFrom(src => src.BufferSize));

      // Same OneOf construction as for identities and availability. The mapper is called again
      // with the same node config to build the proto wrapper, and all members are then ignored.
      CreateMap<NodeConfig, ProtoContracts.NodeConfigOneOf>()
        .ConstructUsing((src, context) => context.Mapper.Map<Lanlafen.DORSANEX.Grpc.ProtoContracts.NodeConfigOneOf>(src))
        .ForAllMembers(opt => opt.Ignore());
      // Registers the static and empty node configs as the concrete pairs under the node config
      // OneOf.
      CreateMap<NodeConfig, ProtoContracts.NodeConfigOneOf>()
        .Include<StaticNodeConfig, ProtoContracts.StaticNodeConfig>()
        .Include<EmptyNodeConfig, ProtoContracts.EmptyNodeConfig>();

      // Proto-to-contract direction for the node config OneOf. The contract object comes from
      // mapping the same source to the contract NodeConfig base, and members are ignored.
      CreateMap<ProtoContracts.NodeConfigOneOf, NodeConfig>()
        .ConstructUsing((src, context) => context.Mapper.Map<Lanlafen.DORSANEX.Contracts.NodeConfig>(src))
        .ForAllMembers(opt => opt.Ignore());

      // Contract-to-proto map for a static node config, reusing the NodeConfig base pair setup.
      CreateMap<StaticNodeConfig, ProtoContracts.StaticNodeConfig>()
        .IncludeBase<StaticNodeConfig, ProtoContracts.NodeConfig>();

      // Reads Node by casting the proto node config base to the static variant, which throws
      // InvalidCastException for any other runtime type.
      CreateMap<ProtoContracts.NodeConfig, StaticNodeConfig>()
        .ForMember(dest => dest.Node, opt => opt.MapFrom(src => ((ProtoContracts.StaticNodeConfig) src).Node));

      // Contract-to-proto map for an empty node config. It has no fields of its own beyond the
      // base setup.
      CreateMap<EmptyNodeConfig, ProtoContracts.EmptyNodeConfig>()
        .IncludeBase<EmptyNodeConfig, ProtoContracts.NodeConfig>();


      // Contract-to-proto map for the OPC UA complex-type read rule, reusing the OpcUaReadRule
      // base pair setup.
      CreateMap<OpcUaReadAsComplexTypeRule, Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaReadAsComplexTypeRule>()
        .IncludeBase<OpcUaReadAsComplexTypeRule, ProtoContracts.OpcUaReadRule>();


      // Contract-to-proto map for the OPC UA script read rule, reusing the base pair setup.
      CreateMap<OpcUaReadByScriptRule, Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaReadByScriptRule>()
        .IncludeBase<OpcUaReadByScriptRule, ProtoContracts.OpcUaReadRule>();

      // Reads ScriptName and Path by casting the proto read rule base to the script rule. A rule
      // of another kind throws InvalidCastException.
      CreateMap<Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaReadRule, Lanlafen.DORSANEX.Contracts.OpcUaReadByScriptRule>()
        .ForMember(dest => dest.ScriptName, opt => opt.MapFrom(src => ((ProtoContracts.OpcUaReadByScriptRule) src).ScriptName))
        .ForMember(dest => dest.Path, opt => opt.MapFrom(src => ((ProtoContracts.OpcUaReadByScriptRule) src).Path));

      // Contract-to-proto map for the OPC UA subscription read rule, reusing the base pair setup.
      CreateMap<OpcUaReadBySubscriptionRule, Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaReadBySubscriptionRule>()
        .IncludeBase<OpcUaReadBySubscriptionRule, ProtoContracts.OpcUaReadRule>();

      // Contract-to-proto map for the OPC UA skip read rule, reusing the base pair setup.
      CreateMap<OpcUaReadSkipRule, Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaReadSkipRule>()
        .IncludeBase<OpcUaReadSkipRule, ProtoContracts.OpcUaReadRule>();

      // Contract-to-proto map for state-machine program download, reusing the
      // ProgramDownloadConfigExtension base pair setup.
      CreateMap<ProgramDownloadByStateMachineConfig, ProtoContracts.ProgramDownloadByStateMachineConfig>()
        .IncludeBase<ProgramDownloadByStateMachineConfig, ProtoContracts.ProgramDownloadConfigExtension>();

      // The five state-machine sources and methods are read directly from the proto download base
      // with no cast, so that base message exposes them itself.
      CreateMap<ProtoContracts.ProgramDownloadConfigExtension, Lanlafen.DORSANEX.Contracts.ProgramDownloadByStateMachineConfig>()
        .ForMember(dest => dest.StateMachineStartingMethod, opt => opt.MapFrom(src => src.StateMachineStartingMethod))
        .ForMember(dest => dest.StateMachineStateSource, opt => opt.MapFrom(src => src.StateMachineStateSource))
        .ForMember(dest => dest.MachineFileSource, opt => opt.MapFrom(src => src.MachineFileSource))
        .ForMember(dest => dest.StateMachineEndingMethod, opt => opt.MapFrom(src => src.StateMachineEndingMethod))
        .ForMember(dest => dest.StateMachineErrorDetailSource, opt => opt.MapFrom(src => src.StateMachineErrorDetailSource));

      // Contract-to-proto map for download by the DORSANEX transport, reusing the base pair setup.
      CreateMap<ProgramDownloadByDorsanexTransportConfig, ProtoContracts.ProgramDownloadByDorsanexTransportConfig>()
        .IncludeBase<ProgramDownloadByDorsanexTransportConfig, ProtoContracts.ProgramDownloadConfigExtension>();

      // The program name source is read directly from the proto download base.
      CreateMap<ProtoContracts.ProgramDownloadConfigExtension, Lanlafen.DORSANEX.Contracts.ProgramDownloadByDorsanexTransportConfig>()
        .ForMember(dest => dest.ProgramNameSource, opt => opt.MapFrom(src => src.ProgramNameSource));

      // Contract-to-proto map for script-based program download, reusing the base pair setup.
      CreateMap<ProgramDownloadByScriptConfig, ProtoContracts.ProgramDownloadByScriptConfig>()
        .IncludeBase<ProgramDownloadByScriptConfig, ProtoContracts.ProgramDownloadConfigExtension>();

      // The script body is read directly from the proto download base.
      CreateMap<ProtoContracts.ProgramDownloadConfigExtension, Lanlafen.DORSANEX.Contracts.ProgramDownloadByScriptConfig>()
        .ForMember(dest => dest.ScriptBody, opt => opt.MapFrom(src => src.ScriptBody));

      // Contract-to-proto map for download through a temporary file, reusing the base pair setup.
      CreateMap<ProgramDownloadByTemporaryFileTransferConfig, ProtoContracts.ProgramDownloadByTemporaryFileTransferConfig>()
        .IncludeBase<ProgramDownloadByTemporaryFileTransferConfig, ProtoContracts.ProgramDownloadConfigExtension>();

      // The temporary path is read directly from the proto download base.
      CreateMap<Lanlafen.DORSANEX.Grpc.ProtoContracts.ProgramDownloadConfigExtension, Lanlafen.DORSANEX.Contracts.ProgramDownloadByTemporaryFileTransferConfig>()
        .ForMember(dest => dest.TemporaryPath, opt => opt.MapFrom(src => src.TemporaryPath));

      // Contract-to-proto map for skipped download, reusing the base pair setup.
      CreateMap<ProgramDownloadSkipConfig, ProtoContracts.ProgramDownloadSkipConfig>()
        .IncludeBase<ProgramDownloadSkipConfig, ProtoContracts.ProgramDownloadConfigExtension>();

      // Contract-to-proto map for Fanuc program extra info, reusing the ProgramExtraInfo base pair
      // setup.
      CreateMap<FanucProgramExtraInfo, ProtoContracts.FanucProgramExtraInfo>()
        .IncludeBase<FanucProgramExtraInfo, ProtoContracts.ProgramExtraInfo>();

      // The name type, path type, prefix path and file extension are read directly from the proto
      // extra info base.
      CreateMap<ProtoContracts.ProgramExtraInfo, FanucProgramExtraInfo>()
        .ForMember(dest => dest.NameType, opt => opt.MapFrom(src => src.NameType))
        .ForMember(dest => dest.PathType, opt => opt.MapFrom(src => src.PathType))
        .ForMember(dest => dest.PrefixPath, opt => opt.MapFrom(src => src.PrefixPath))
        .ForMember(dest => dest.FileExtension, opt => opt.MapFrom(src => src.FileExtension));

      // Contract-to-proto map for script-based program rename, reusing the
      // ProgramTransformConfigExtension base pair setup.
      CreateMap<ProgramRenameByScriptConfig, ProtoContracts.ProgramRenameByScriptConfig>()
        .IncludeBase<ProgramRenameByScriptConfig, ProtoContracts.ProgramTransformConfigExtension>();

      // The script body is read directly from the proto transform base, with no cast.
      CreateMap<ProtoContracts.ProgramTransformConfigExtension, Lanlafen.DORSANEX.Contracts.ProgramRenameByScriptConfig>()
        .ForMember(dest => dest.ScriptBody, opt => opt.MapFrom(src => src.ScriptBody));

      // Contract-to-proto map for script-based program transform, reusing the base pair setup.
      CreateMap<ProgramTransformByScriptConfig, ProtoContracts.ProgramTransformByScriptConfig>()
        .IncludeBase<ProgramTransformByScriptConfig, ProtoContracts.ProgramTransformConfigExtension>();

      // Unlike the rename map above, ProgramBody is read through a cast to the proto script
      // transform. A transform of another runtime type throws InvalidCastException.
      CreateMap<ProtoContracts.ProgramTransformConfigExtension, ProgramTransformByScriptConfig>()
        .ForMember(dest => dest.ProgramBody, opt => opt.MapFrom(src => ((ProtoContracts.ProgramTransformByScriptConfig) src).ProgramBody));

      // Contract-to-proto map for skipped program transform, reusing the base pair setup.
      CreateMap<ProgramTransformSkipConfig, ProtoContracts.ProgramTransformSkipConfig>()
        .IncludeBase<ProgramTransformSkipConfig, ProtoContracts.ProgramTransformConfigExtension>();

      // Contract-to-proto map for state-machine program upload, reusing the
      // ProgramUploadConfigExtension base pair setup.
      CreateMap<ProgramUploadByStateMachineConfig, ProtoContracts.ProgramUploadByStateMachineConfig>()
        .IncludeBase<ProgramUploadByStateMachineConfig, ProtoContracts.ProgramUploadConfigExtension>();

      // The four state-machine sources and methods are read directly from the proto upload base.
      CreateMap<ProtoContracts.ProgramUploadConfigExtension, Lanlafen.DORSANEX.Contracts.ProgramUploadByStateMachineConfig>()
        .ForMember(dest => dest.StateMachineStartingMethod, opt => opt.MapFrom(src => src.StateMachineStartingMethod))
        .ForMember(dest => dest.StateMachineStateSource, opt => opt.MapFrom(src => src.StateMachineStateSource))
        .ForMember(dest => dest.StateMachineCompletingMethod, opt => opt.MapFrom(src => src.StateMachineCompletingMethod))
        .ForMember(dest => dest.StateMachineErrorDetailSource, opt => opt.MapFrom(src => src.StateMachineErrorDetailSource));


      // Contract-to-proto map for script-based program upload, reusing the base pair setup.
      CreateMap<Lanlafen.DORSANEX.Contracts.ProgramUploadByScriptConfig, Lanlafen.DORSANEX.Grpc.ProtoContracts.ProgramUploadByScriptConfig>()
        .IncludeBase<ProgramUploadByScriptConfig, ProtoContracts.ProgramUploadConfigExtension>();
      // The script body is read directly from the proto upload base.
      CreateMap<ProtoContracts.ProgramUploadConfigExtension, Lanlafen.DORSANEX.Contracts.ProgramUploadByScriptConfig>()
        .ForMember(dest => dest.ScriptBody, opt => opt.MapFrom(src => src.ScriptBody));

      // Contract-to-proto map for skipped program upload, reusing the base pair setup.
      CreateMap<ProgramUploadSkipConfig, ProtoContracts.ProgramUploadSkipConfig>()
        .IncludeBase<ProgramUploadSkipConfig, ProtoContracts.ProgramUploadConfigExtension>();

      // Contract-to-proto map for an available MtConnect snapshot item, reusing the
      // SnapshotAvailableItemInfo base pair setup.
      CreateMap<MtConnectSnapshotAvailableItemInfo, Lanlafen.DORSANEX.Grpc.ProtoContracts.MtConnectSnapshotAvailableItemInfo>()
        .IncludeBase<MtConnectSnapshotAvailableItemInfo, ProtoContracts.SnapshotAvailableItemInfo>();

      // Every field comes through a cast to the proto MtConnect item, so a different runtime type
      // throws InvalidCastException. AfterpointDigits is filled from the proto field
      // AfterpointDigit, whose name differs.
      CreateMap<ProtoContracts.SnapshotAvailableItemInfo, Lanlafen.DORSANEX.Contracts.MtConnectSnapshotAvailableItemInfo>()
        .ForMember(dest => dest.DeviceName, opt => opt.MapFrom(src => ((ProtoContracts.MtConnectSnapshotAvailableItemInfo) src).DeviceName))
        .ForMember(dest => dest.DataItem, opt => opt.MapFrom(src => ((ProtoContracts.MtConnectSnapshotAvailableItemInfo) src).DataItem))
        .ForMember(dest => dest.AfterpointDigits, opt => opt.MapFrom(src => ((ProtoContracts.MtConnectSnapshotAvailableItemInfo) src).AfterpointDigit))
        .ForMember(dest => dest.DorsanexValueType, opt => opt.MapFrom(src => ((ProtoContracts.MtConnectSnapshotAvailableItemInfo) src).DorsanexValueType))
        .ForMember(dest => dest.Description, opt => opt.MapFrom(src => ((ProtoContracts.MtConnectSnapshotAvailableItemInfo) src).Description));

      // Contract-to-proto map for an available Okuma snapshot item, reusing the base pair setup.
      CreateMap<OkumaSnapshotAvailableItemInfo, ProtoContracts.OkumaSnapshotAvailableItemInfo>()
        .IncludeBase<OkumaSnapshotAvailableItemInfo, ProtoContracts.SnapshotAvailableItemInfo>();

      // The category values are read through a cast to the proto Okuma item.
      CreateMap<ProtoContracts.SnapshotAvailableItemInfo, Lanlafen.DORSANEX.Contracts.OkumaSnapshotAvailableItemInfo>()
        .ForMember(dest => dest.CategoryValues, opt => opt.MapFrom(src => ((ProtoContracts.OkumaSnapshotAvailableItemInfo) src).CategoryValues));

      // Contract-to-proto map for an available Siemens snapshot item, reusing the base pair setup.
      CreateMap<SiemensSnapshotAvailableItemInfo, ProtoContracts.SiemensSnapshotAvailableItemInfo>()
        .IncludeBase<SiemensSnapshotAvailableItemInfo, ProtoContracts.SnapshotAvailableItemInfo>();

      // The block name, indexes and value name are read through a cast to the proto Siemens item.
      CreateMap<ProtoContracts.SnapshotAvailableItemInfo, Lanlafen.DORSANEX.Contracts.SiemensSnapshotAvailableItemInfo>()
        .ForMember(dest => dest.BlockName, opt => opt.MapFrom(src => ((ProtoContracts.SiemensSnapshotAvailableItemInfo) src).BlockName))
        .ForMember(dest => dest.Indexes, opt => opt.MapFrom(src => ((ProtoContracts.SiemensSnapshotAvailableItemInfo) src).Indexes))
        .ForMember(dest => dest.ValueName, opt => opt.MapFrom(src => ((ProtoContracts.SiemensSnapshotAvailableItemInfo) src).ValueName));


      // Contract-to-proto map for the OPC UA snapshot configuration, reusing the
      // SnapshotConfigurationBaseInfo base pair setup.
      CreateMap<OpcUaSnapshotConfigurationInfo, Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaSnapshotConfigurationInfo>()
        .IncludeBase<OpcUaSnapshotConfigurationInfo, ProtoContracts.SnapshotConfigurationBaseInfo>();

      // Casts the proto snapshot base to the OPC UA variant for the publishing interval, read
      // rules and item descriptors. The nested rules and descriptors are then mapped by their own
      // base-to-derived maps.
      CreateMap<Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotConfigurationBaseInfo, Contracts.OpcUaSnapshotConfigurationInfo>()
        .ForMember(dest => dest.SubscriptionPublishingInterval,
          opt => opt.MapFrom(src => ((Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaSnapshotConfigurationInfo) src).SubscriptionPublishingInterval))
        .ForMember(dest => dest.OpcUaReadRules,
          opt => opt.MapFrom(src => ((Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaSnapshotConfigurationInfo) src).OpcUaReadRules))
        .ForMember(dest => dest.SnapshotItemDescriptors,
          opt => opt.MapFrom(src => ((Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaSnapshotConfigurationInfo) src).SnapshotItemDescriptors));

      // Contract-to-proto map for the Dornier snapshot configuration, reusing the base pair setup.
      CreateMap<DornierSnapshotConfigurationInfo, Lanlafen.DORSANEX.Grpc.ProtoContracts.DornierSnapshotConfigurationInfo>()
        .IncludeBase<DornierSnapshotConfigurationInfo, ProtoContracts.SnapshotConfigurationBaseInfo>();

      // Only the item descriptors are read, through a cast to the proto Dornier configuration.
      CreateMap<Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotConfigurationBaseInfo, Contracts.DornierSnapshotConfigurationInfo>()
        .ForMember(dest => dest.SnapshotItemDescriptors,
          opt => opt.MapFrom(src => ((Lanlafen.DORSANEX.Grpc.ProtoContracts.DornierSnapshotConfigurationInfo) src).SnapshotItemDescriptors));

      // Contract-to-proto map for the Fanuc snapshot configuration, reusing the base pair setup.
      CreateMap<FanucSnapshotConfigurationInfo, Lanlafen.DORSANEX.Grpc.ProtoContracts.FanucSnapshotConfigurationInfo>()
        .IncludeBase<FanucSnapshotConfigurationInfo, ProtoContracts.SnapshotConfigurationBaseInfo>();

      // Only the date-time and day-of-week interval is read, through a cast to the proto Fanuc
      // configuration.
      CreateMap<Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotConfigurationBaseInfo, Contracts.FanucSnapshotConfigurationInfo>()
        .ForMember(dest => dest.DateTimeAndDayOfWeekInterval,
          opt => opt.MapFrom(src => ((Lanlafen.DORSANEX.Grpc.ProtoContracts.FanucSnapshotConfigurationInfo) src).DateTimeAndDayOfWeekInterval));


      // Contract-to-proto map for the Haas Mnet snapshot configuration, reusing the base pair
      // setup.
      CreateMap<HaasMnetSnapshotConfigurationInfo, Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasMnetSnapshotConfigurationInfo>()
        .IncludeBase<HaasMnetSnapshotConfigurationInfo, ProtoContracts.SnapshotConfigurationBaseInfo>();

      // The item descriptors and interval are read through a cast to the proto Haas Mnet
      // configuration.
      CreateMap<Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotConfigurationBaseInfo, Contracts.HaasMnetSnapshotConfigurationInfo>()
        .ForMember(dest => dest.SnapshotItemDescriptors,
          opt => opt.MapFrom(src => ((Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasMnetSnapshotConfigurationInfo) src).SnapshotItemDescriptors))
        .ForMember(dest => dest.Interval, opt => opt.MapFrom(src => ((Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasMnetSnapshotConfigurationInfo) src).Interval));


      // Contract-to-proto map for the Haas next-generation snapshot configuration, reusing the
      // base pair setup.
      CreateMap<HaasNextGenerationSnapshotConfigurationInfo, Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasNextGenerationSnapshotConfigurationInfo>()
        .IncludeBase<HaasNextGenerationSnapshotConfigurationInfo, ProtoContracts.SnapshotConfigurationBaseInfo>();

      // The item descriptors and interval are read through a cast to the proto Haas
      // next-generation configuration.
      CreateMap<Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotConfigurationBaseInfo, Contracts.HaasNextGenerationSnapshotConfigurationInfo>()
        .ForMember(dest => dest.SnapshotItemDescriptors,
          opt => opt.MapFrom(src => ((Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasNextGenerationSnapshotConfigurationInfo) src).SnapshotItemDescriptors))
        .ForMember(dest => dest.Interval,
          opt => opt.MapFrom(src => ((Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasNextGenerationSnapshotConfigurationInfo) src).Interval));


      // Contract-to-proto map for the Haas serial snapshot configuration, reusing the base pair
      // setup.
      CreateMap<HaasSerialSnapshotConfigurationInfo, Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasSerialSnapshotConfigurationInfo>()
        .IncludeBase<HaasSerialSnapshotConfigurationInfo, ProtoContracts.SnapshotConfigurationBaseInfo>();

      // The item descriptors and interval are read through a cast to the proto Haas serial
      // configuration.
      CreateMap<Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotConfigurationBaseInfo, Contracts.HaasSerialSnapshotConfigurationInfo>()
        .ForMember(dest => dest.SnapshotItemDescriptors,
          opt => opt.MapFrom(src => ((Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasSerialSnapshotConfigurationInfo) src).SnapshotItemDescriptors))
        .ForMember(dest => dest.Interval, opt => opt.MapFrom(src => ((Lanlafen.DORSANEX.Grpc.ProtoContracts.HaasSerialSnapshotConfigurationInfo) src).Interval));


      // Contract-to-proto map for the Ifm snapshot configuration, reusing the base pair setup.
      CreateMap<IfmSnapshotConfigurationInfo, Lanlafen.DORSANEX.Grpc.ProtoContracts.IfmSnapshotConfigurationInfo>()
        .IncludeBase<IfmSnapshotConfigurationInfo, ProtoContracts.SnapshotConfigurationBaseInfo>();

      // The item descriptors and ping timeout are read through a cast to the proto Ifm
      // configuration.
      CreateMap<Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotConfigurationBaseInfo, Contracts.IfmSnapshotConfigurationInfo>()
        .ForMember(dest => dest.SnapshotItemDescriptors,
          opt => opt.MapFrom(src => ((Lanlafen.DORSANEX.Grpc.ProtoContracts.IfmSnapshotConfigurationInfo) src).SnapshotItemDescriptors))
        .ForMember(dest => dest.PingTimeout, opt => opt.MapFrom(src => ((Lanlafen.DORSANEX.Grpc.ProtoContracts.IfmSnapshotConfigurationInfo) src).PingTimeout));


      // Contract-to-proto map for the Mayer and Cie snapshot configuration, reusing the base pair
      // setup.
      CreateMap<MayerAndCieSnapshotConfigurationInfo, Lanlafen.DORSANEX.Grpc.ProtoContracts.MayerAndCieSnapshotConfigurationInfo>()
        .IncludeBase<MayerAndCieSnapshotConfigurationInfo, ProtoContracts.SnapshotConfigurationBaseInfo>();

      // The item descriptors and interval are read through a cast to the proto Mayer and Cie
      // configuration.
      CreateMap<Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotConfigurationBaseInfo, Contracts.MayerAndCieSnapshotConfigurationInfo>()
        .ForMember(dest => dest.SnapshotItemDescriptors,
          opt => opt.MapFrom(src => ((Lanlafen.DORSANEX.Grpc.ProtoContracts.MayerAndCieSnapshotConfigurationInfo) src).SnapshotItemDescriptors))
        .ForMember(dest => dest.Interval, opt => opt.MapFrom(src => ((Lanlafen.DORSANEX.Grpc.ProtoContracts.MayerAndCieSnapshotConfigurationInfo) src).Interval));


      // Contract-to-proto map for the Mazak snapshot configuration, reusing the base pair setup.
      CreateMap<MazakSnapshotConfigurationInfo, Lanlafen.DORSANEX.Grpc.ProtoContracts.MazakSnapshotConfigurationInfo>()
        .IncludeBase<MazakSnapshotConfigurationInfo, ProtoContracts.SnapshotConfigurationBaseInfo>();

      // The item descriptors, station number and interval are read through a cast to the proto
      // Mazak configuration.
      CreateMap<Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotConfigurationBaseInfo, Contracts.MazakSnapshotConfigurationInfo>()
        .ForMember(dest => dest.SnapshotItemDescriptors,
          opt => opt.MapFrom(src => ((Lanlafen.DORSANEX.Grpc.ProtoContracts.MazakSnapshotConfigurationInfo) src).SnapshotItemDescriptors))
        .ForMember(dest => dest.StationNumber,
          opt => opt.MapFrom(src => ((Lanlafen.DORSANEX.Grpc.ProtoContracts.MazakSnapshotConfigurationInfo) src).StationNumber))
        .ForMember(dest => dest.Interval, opt => opt.MapFrom(src => ((Lanlafen.DORSANEX.Grpc.ProtoContracts.MazakSnapshotConfigurationInfo) src).Interval));


      // Contract-to-proto map for the Mitsubishi snapshot configuration, reusing the base pair
      // setup.
      CreateMap<MitsubishiSnapshotConfigurationInfo, ProtoContracts.MitsubishiSnapshotConfigurationInfo>()
        .IncludeBase<MitsubishiSnapshotConfigurationInfo, ProtoContracts.SnapshotConfigurationBaseInfo>();

      // The interval and item descriptors are read through a cast to the proto Mitsubishi
      // configuration.
      CreateMap<ProtoContracts.SnapshotConfigurationBaseInfo, MitsubishiSnapshotConfigurationInfo>()
        .ForMember(dest => dest.Interval, opt => opt.MapFrom(src => ((ProtoContracts.MitsubishiSnapshotConfigurationInfo) src).Interval))
        .ForMember(dest => dest.SnapshotItemDescriptors, opt => opt.MapFrom(src => ((ProtoContracts.MitsubishiSnapshotConfigurationInfo) src).SnapshotItemDescriptors));


      // Contract-to-proto map for the polling MtConnect snapshot configuration, reusing the base
      // pair setup.
      CreateMap<MtConnectSnapshotConfigurationInfo, ProtoContracts.MtConnectSnapshotConfigurationInfo>()
        .IncludeBase<MtConnectSnapshotConfigurationInfo, ProtoContracts.SnapshotConfigurationBaseInfo>();

      // The item descriptors, RequestTimout and request interval are read through a cast to the
      // proto MtConnect configuration. The property names match on both sides.
      CreateMap<ProtoContracts.SnapshotConfigurationBaseInfo, Contracts.MtConnectSnapshotConfigurationInfo>()
        .ForMember(dest => dest.SnapshotItemDescriptors,
          opt => opt.MapFrom(src => ((Lanlafen.DORSANEX.Grpc.ProtoContracts.MtConnectSnapshotConfigurationInfo) src).SnapshotItemDescriptors))
        .ForMember(dest => dest.RequestTimout, opt => opt.MapFrom(src => ((Lanlafen.DORSANEX.Grpc.ProtoContracts.MtConnectSnapshotConfigurationInfo) src).RequestTimout))
        .ForMember(dest => dest.RequestInterval, opt => opt.MapFrom(src => ((Lanlafen.DORSANEX.Grpc.ProtoContracts.MtConnectSnapshotConfigurationInfo) src).RequestInterval));


      // Contract-to-proto map for the subscription-based MtConnect snapshot configuration, reusing
      // the base pair setup.
      CreateMap<MtConnectSubscriptionSnapshotConfigurationInfo, ProtoContracts.MtConnectSubscriptionSnapshotConfigurationInfo>()
        .IncludeBase<MtConnectSubscriptionSnapshotConfigurationInfo, ProtoContracts.SnapshotConfigurationBaseInfo>();

      // The descriptors, entry-count interval and entry count are read through a cast to the proto
      // subscription configuration. A polling MtConnect message passed here would throw
      // InvalidCastException.
      CreateMap<ProtoContracts.SnapshotConfigurationBaseInfo, Contracts.MtConnectSubscriptionSnapshotConfigurationInfo>()
        .ForMember(dest => dest.SnapshotItemDescriptors,
          opt => opt.MapFrom(src => ((Lanlafen.DORSANEX.Grpc.ProtoContracts.MtConnectSubscriptionSnapshotConfigurationInfo) src).SnapshotItemDescriptors))
        .ForMember(dest => dest.SubscriptionEntryCountInterval,
          opt => opt.MapFrom(src => ((Lanlafen.DORSANEX.Grpc.ProtoContracts.MtConnectSubscriptionSnapshotConfigurationInfo) src).SubscriptionEntryCountInterval))
        .ForMember(dest => dest.SubscriptionEntryCount, opt => opt.MapFrom(src => ((Lanlafen.DORSANEX.Grpc.ProtoContracts.MtConnectSubscriptionSnapshotConfigurationInfo) src).SubscriptionEntryCount));


      // Contract-to-proto map for the polling Okuma snapshot configuration, reusing the base pair
      // setup.
      CreateMap<OkumaSnapshotConfigurationInfo, ProtoContracts.OkumaSnapshotConfigurationInfo>()
        .IncludeBase<OkumaSnapshotConfigurationInfo, ProtoContracts.SnapshotConfigurationBaseInfo>();

      // The descriptors, interval and day-night calculation are read through a cast to the proto
      // Okuma configuration.
      CreateMap<ProtoContracts.SnapshotConfigurationBaseInfo, Contracts.OkumaSnapshotConfigurationInfo>()
        .ForMember(dest => dest.SnapshotItemDescriptors,
          opt => opt.MapFrom(src => ((Lanlafen.DORSANEX.Grpc.ProtoContracts.OkumaSnapshotConfigurationInfo) src).SnapshotItemDescriptors))
        .ForMember(dest => dest.Interval, opt => opt.MapFrom(src => ((Lanlafen.DORSANEX.Grpc.ProtoContracts.OkumaSnapshotConfigurationInfo) src).Interval))
        .ForMember(dest => dest.DayNightCalculation,
          opt => opt.MapFrom(src => ((Lanlafen.DORSANEX.Grpc.ProtoContracts.OkumaSnapshotConfigurationInfo) src).DayNightCalculation));


      // Contract-to-proto map for the subscription-based Okuma snapshot configuration, reusing the
      // base pair setup.
      CreateMap<OkumaSubscriptionSnapshotConfigurationInfo, ProtoContracts.OkumaSubscriptionSnapshotConfigurationInfo>()
        .IncludeBase<OkumaSubscriptionSnapshotConfigurationInfo, ProtoContracts.SnapshotConfigurationBaseInfo>();

      // The descriptors, interval and timeout after trigger are read through a cast to the proto
      // Okuma subscription configuration.
      CreateMap<ProtoContracts.SnapshotConfigurationBaseInfo, Contracts.OkumaSubscriptionSnapshotConfigurationInfo>()
        .ForMember(dest => dest.SnapshotItemDescriptors,
          opt => opt.MapFrom(src => ((Lanlafen.DORSANEX.Grpc.ProtoContracts.OkumaSubscriptionSnapshotConfigurationInfo) src).SnapshotItemDescriptors))
        .ForMember(dest => dest.Interval, opt => opt.MapFrom(src => ((Lanlafen.DORSANEX.Grpc.ProtoContracts.OkumaSubscriptionSnapshotConfigurationInfo) src).Interval))
        .ForMember(dest => dest.TimeoutAfterTrigger, opt => opt.MapFrom(src => ((Lanlafen.DORSANEX.Grpc.ProtoContracts.OkumaSubscriptionSnapshotConfigurationInfo) src).TimeoutAfterTrigger));


      // Contract-to-proto map for the Siemens advanced request snapshot configuration, reusing the
      // base pair setup.
      CreateMap<SiemensAdvancedRequestSnapshotConfigurationInfo, ProtoContracts.SiemensAdvancedRequestSnapshotConfigurationInfo>()
        .IncludeBase<SiemensAdvancedRequestSnapshotConfigurationInfo, ProtoContracts.SnapshotConfigurationBaseInfo>();

      // The descriptors, interval and response delay are read through a cast to the proto advanced
      // request configuration.
      CreateMap<ProtoContracts.SnapshotConfigurationBaseInfo, Contracts.SiemensAdvancedRequestSnapshotConfigurationInfo>()
        .ForMember(dest => dest.SnapshotItemDescriptors,
          opt => opt.MapFrom(src => ((Lanlafen.DORSANEX.Grpc.ProtoContracts.SiemensAdvancedRequestSnapshotConfigurationInfo) src).SnapshotItemDescriptors))
        .ForMember(dest => dest.Interval, opt => opt.MapFrom(src => ((Lanlafen.DORSANEX.Grpc.ProtoContracts.SiemensAdvancedRequestSnapshotConfigurationInfo) src).Interval))
        .ForMember(dest => dest.ResponseDelay,
          opt => opt.MapFrom(src => ((Lanlafen.DORSANEX.Grpc.ProtoContracts.SiemensAdvancedRequestSnapshotConfigurationInfo) src).ResponseDelay));


      // Contract-to-proto map for the Siemens advanced subscription snapshot configuration,
      // reusing the base pair setup.
      CreateMap<SiemensAdvancedSubscriptionSnapshotConfigurationInfo, ProtoContracts.SiemensAdvancedSubscriptionSnapshotConfigurationInfo>()
        .IncludeBase<SiemensAdvancedSubscriptionSnapshotConfigurationInfo, ProtoContracts.SnapshotConfigurationBaseInfo>();

      // The descriptors, interval and timeout after trigger are read through a cast to the proto
      // advanced subscription configuration.
      CreateMap<ProtoContracts.SnapshotConfigurationBaseInfo, Contracts.SiemensAdvancedSubscriptionSnapshotConfigurationInfo>()
        .ForMember(dest => dest.SnapshotItemDescriptors,
          opt => opt.MapFrom(src => ((Lanlafen.DORSANEX.Grpc.ProtoContracts.SiemensAdvancedSubscriptionSnapshotConfigurationInfo) src).SnapshotItemDescriptors))
        .ForMember(dest => dest.Interval, opt => opt.MapFrom(src => ((Lanlafen.DORSANEX.Grpc.ProtoContracts.SiemensAdvancedSubscriptionSnapshotConfigurationInfo) src).Interval))
        .ForMember(dest => dest.TimeoutAfterTrigger,
          opt => opt.MapFrom(src => ((Lanlafen.DORSANEX.Grpc.ProtoContracts.SiemensAdvancedSubscriptionSnapshotConfigurationInfo) src).TimeoutAfterTrigger));


      // Contract-to-proto map for the Siemens Operate snapshot configuration, reusing the base
      // pair setup.
      CreateMap<SiemensOperateSnapshotConfigurationInfo, ProtoContracts.SiemensOperateSnapshotConfigurationInfo>()
        .IncludeBase<SiemensOperateSnapshotConfigurationInfo, ProtoContracts.SnapshotConfigurationBaseInfo>();

      // The interval, timeout after trigger, read type and descriptors are read through a cast to
      // the proto Operate configuration.
      CreateMap<ProtoContracts.SnapshotConfigurationBaseInfo, SiemensOperateSnapshotConfigurationInfo>()
        .ForMember(dest => dest.Interval, opt => opt.MapFrom(src => ((ProtoContracts.SiemensOperateSnapshotConfigurationInfo) src).Interval))
        .ForMember(dest => dest.TimeoutAfterTrigger,
          opt => opt.MapFrom(src => ((ProtoContracts.SiemensOperateSnapshotConfigurationInfo) src).TimeoutAfterTrigger))
        .ForMember(dest => dest.ReadType, opt => opt.MapFrom(src => ((ProtoContracts.SiemensOperateSnapshotConfigurationInfo) src).ReadType))
        .ForMember(dest => dest.SnapshotItemDescriptors,
          opt => opt.MapFrom(src => ((ProtoContracts.SiemensOperateSnapshotConfigurationInfo) src).SnapshotItemDescriptors));


      // Contract-to-proto map for the Siemens parameter snapshot configuration, reusing the base
      // pair setup.
      CreateMap<SiemensParameterSnapshotConfigurationInfo, ProtoContracts.SiemensParameterSnapshotConfigurationInfo>()
        .IncludeBase<SiemensParameterSnapshotConfigurationInfo, ProtoContracts.SnapshotConfigurationBaseInfo>();

      // The interval, timeout after trigger and descriptors are read through a cast to the proto
      // parameter configuration.
      CreateMap<ProtoContracts.SnapshotConfigurationBaseInfo, SiemensParameterSnapshotConfigurationInfo>()
        .ForMember(dest => dest.Interval, opt => opt.MapFrom(src => ((ProtoContracts.SiemensParameterSnapshotConfigurationInfo) src).Interval))
        .ForMember(dest => dest.TimeoutAfterTrigger,
          opt => opt.MapFrom(src => ((ProtoContracts.SiemensParameterSnapshotConfigurationInfo) src).TimeoutAfterTrigger))
        .ForMember(dest => dest.SnapshotItemDescriptors,
          opt => opt.MapFrom(src => ((ProtoContracts.SiemensParameterSnapshotConfigurationInfo) src).SnapshotItemDescriptors));


      // Contract-to-proto map for the virtual snapshot configuration, reusing the base pair setup.
      CreateMap<VirtualSnapshotConfigurationInfo, ProtoContracts.VirtualSnapshotConfigurationInfo>()
        .IncludeBase<VirtualSnapshotConfigurationInfo, ProtoContracts.SnapshotConfigurationBaseInfo>();

      // The descriptors, interval and virtual snapshot type are read through a cast to the proto
      // virtual configuration.
      CreateMap<ProtoContracts.SnapshotConfigurationBaseInfo, VirtualSnapshotConfigurationInfo>()
        .ForMember(dest => dest.SnapshotItemDescriptors,
          opt => opt.MapFrom(src => ((ProtoContracts.VirtualSnapshotConfigurationInfo) src).SnapshotItemDescriptors))
        .ForMember(dest => dest.Interval, opt => opt.MapFrom(src => ((ProtoContracts.VirtualSnapshotConfigurationInfo) src).Interval))
        .ForMember(dest => dest.VirtualDriverSnapshotType,
          opt => opt.MapFrom(src => ((ProtoContracts.VirtualSnapshotConfigurationInfo) src).VirtualDriverSnapshotType));


      // Contract-to-proto map for the Dock item descriptor, reusing the SnapshotItemDescriptorInfo
      // base pair setup.
      CreateMap<DockSnapshotItemDescriptorInfo, ProtoContracts.DockSnapshotItemDescriptorInfo>()
        .IncludeBase<DockSnapshotItemDescriptorInfo, ProtoContracts.SnapshotItemDescriptorInfo>();

      // The key template and key postfix are read through a cast to the proto Dock descriptor. Any
      // other descriptor type throws InvalidCastException.
      CreateMap<ProtoContracts.SnapshotItemDescriptorInfo, Contracts.DockSnapshotItemDescriptorInfo>()
        .ForMember(dest => dest.DorsanexKeyTemplate, opt => opt.MapFrom(src => ((ProtoContracts.DockSnapshotItemDescriptorInfo) src).DorsanexKeyTemplate))
        .ForMember(dest => dest.DorsanexKeyPostfix, opt => opt.MapFrom(src => ((ProtoContracts.DockSnapshotItemDescriptorInfo) src).DorsanexKeyPostfix));


      // Contract-to-proto map for the Dornier item descriptor. It adds nothing beyond the base
      // pair setup.
      CreateMap<DornierSnapshotItemDescriptorInfo, ProtoContracts.DornierSnapshotItemDescriptorInfo>()
        .IncludeBase<DornierSnapshotItemDescriptorInfo, ProtoContracts.SnapshotItemDescriptorInfo>();


      // Contract-to-proto map for the Fanuc item descriptor, reusing the base pair setup.
      CreateMap<FanucSnapshotItemDescriptorInfo, ProtoContracts.FanucSnapshotItemDescriptorInfo>()
        .IncludeBase<FanucSnapshotItemDescriptorInfo, ProtoContracts.SnapshotItemDescriptorInfo>();

      // The read address is taken through a cast to the proto Fanuc descriptor.
      CreateMap<ProtoContracts.SnapshotItemDescriptorInfo, Contracts.FanucSnapshotItemDescriptorInfo>()
        .ForMember(dest => dest.ReadAddress, opt => opt.MapFrom(src => ((ProtoContracts.FanucSnapshotItemDescriptorInfo) src).ReadAddress));


      // Contract-to-proto map for the Haas Mnet item descriptor, reusing the base pair setup.
      CreateMap<HaasMnetSnapshotItemDescriptorInfo, ProtoContracts.HaasMnetSnapshotItemDescriptorInfo>()
        .IncludeBase<HaasMnetSnapshotItemDescriptorInfo, ProtoContracts.SnapshotItemDescriptorInfo>();

      // The register address, length and converter type are read through a cast to the proto Haas
      // Mnet descriptor.
      CreateMap<ProtoContracts.SnapshotItemDescriptorInfo, Contracts.HaasMnetSnapshotItemDescriptorInfo>()
        .ForMember(dest => dest.RegisterAddress, opt => opt.MapFrom(src => ((ProtoContracts.HaasMnetSnapshotItemDescriptorInfo) src).RegisterAddress))
        .ForMember(dest => dest.Length, opt => opt.MapFrom(src => ((ProtoContracts.HaasMnetSnapshotItemDescriptorInfo) src).Length))
        .ForMember(dest => dest.ConverterType, opt => opt.MapFrom(src => ((ProtoContracts.HaasMnetSnapshotItemDescriptorInfo) src).ConverterType));


      // Contract-to-proto map for the Haas next-generation item descriptor, reusing the base pair
      // setup.
      CreateMap<HaasNextGenerationSnapshotItemDescriptorInfo, ProtoContracts.HaasNextGenerationSnapshotItemDescriptorInfo>()
        .IncludeBase<HaasNextGenerationSnapshotItemDescriptorInfo, ProtoContracts.SnapshotItemDescriptorInfo>();
      // The register address, read request and converter type are read through a cast to the proto
      // Haas next-generation descriptor.
      CreateMap<ProtoContracts.SnapshotItemDescriptorInfo, Contracts.HaasNextGenerationSnapshotItemDescriptorInfo>()
        .ForMember(dest => dest.RegisterAddress,
          opt => opt.MapFrom(src => ((ProtoContracts.HaasNextGenerationSnapshotItemDescriptorInfo) src).RegisterAddress))
        .ForMember(dest => dest.ReadRequest, opt => opt.MapFrom(src => ((ProtoContracts.HaasNextGenerationSnapshotItemDescriptorInfo) src).ReadRequest))
        .ForMember(dest => dest.ConverterType, opt => opt.MapFrom(src => ((ProtoContracts.HaasNextGenerationSnapshotItemDescriptorInfo) src).ConverterType));


      // Contract-to-proto map for the Haas serial item descriptor, reusing the base pair setup.
      CreateMap<HaasSerialSnapshotItemDescriptorInfo, ProtoContracts.HaasSerialSnapshotItemDescriptorInfo>()
        .IncludeBase<HaasSerialSnapshotItemDescriptorInfo, ProtoContracts.SnapshotItemDescriptorInfo>();

      // The register address, read request and converter type are read through a cast to the proto
      // Haas serial descriptor.
      CreateMap<ProtoContracts.SnapshotItemDescriptorInfo, HaasSerialSnapshotItemDescriptorInfo>()
        .ForMember(dest => dest.RegisterAddress, opt => opt.MapFrom(src => ((ProtoContracts.HaasSerialSnapshotItemDescriptorInfo) src).RegisterAddress))
        .ForMember(dest => dest.ReadRequest, opt => opt.MapFrom(src => ((ProtoContracts.HaasSerialSnapshotItemDescriptorInfo) src).ReadRequest))
        .ForMember(dest => dest.ConverterType, opt => opt.MapFrom(src => ((ProtoContracts.HaasSerialSnapshotItemDescriptorInfo) src).ConverterType));


      // Contract-to-proto map for the Ifm item descriptor, reusing the base pair setup.
      CreateMap<IfmSnapshotItemDescriptorInfo, ProtoContracts.IfmSnapshotItemDescriptorInfo>()
        .IncludeBase<IfmSnapshotItemDescriptorInfo, ProtoContracts.SnapshotItemDescriptorInfo>();


      // Contract-to-proto map for the Mayer and Cie item descriptor, reusing the base pair setup.
      CreateMap<MayerAndCieSnapshotItemDescriptorInfo, ProtoContracts.MayerAndCieSnapshotItemDescriptorInfo>()
        .IncludeBase<MayerAndCieSnapshotItemDescriptorInfo, ProtoContracts.SnapshotItemDescriptorInfo>();


      // Contract-to-proto map for the Mazak item descriptor, reusing the base pair setup.
      CreateMap<MazakSnapshotItemDescriptorInfo, ProtoContracts.MazakSnapshotItemDescriptorInfo>()
        .IncludeBase<MazakSnapshotItemDescriptorInfo, ProtoContracts.SnapshotItemDescriptorInfo>();

      // The register address is read through a cast to the proto Mazak descriptor.
      CreateMap<ProtoContracts.SnapshotItemDescriptorInfo, Contracts.MazakSnapshotItemDescriptorInfo>()
        .ForMember(dest => dest.RegisterAddress, opt => opt.MapFrom(src => ((ProtoContracts.MazakSnapshotItemDescriptorInfo) src).RegisterAddress));


      // Contract-to-proto map for the Mitsubishi item descriptor, reusing the base pair setup.
      CreateMap<MitsubishiSnapshotItemDescriptorInfo, ProtoContracts.MitsubishiSnapshotItemDescriptorInfo>()
        .IncludeBase<MitsubishiSnapshotItemDescriptorInfo, ProtoContracts.SnapshotItemDescriptorInfo>();

      // The word number and bit offset are read through a cast to the proto Mitsubishi descriptor.
      CreateMap<ProtoContracts.SnapshotItemDescriptorInfo, MitsubishiSnapshotItemDescriptorInfo>()
        .ForMember(dest => dest.WordNumber, opt => opt.MapFrom(src => ((ProtoContracts.MitsubishiSnapshotItemDescriptorInfo) src).WordNumber))
        .ForMember(dest => dest.BitOffset, opt => opt.MapFrom(src => ((ProtoContracts.MitsubishiSnapshotItemDescriptorInfo) src).BitOffset));


      // Contract-to-proto map for the MtConnect item descriptor, reusing the base pair setup.
      CreateMap<MtConnectSnapshotItemDescriptorInfo, ProtoContracts.MtConnectSnapshotItemDescriptorInfo>()
        .IncludeBase<MtConnectSnapshotItemDescriptorInfo, ProtoContracts.SnapshotItemDescriptorInfo>();

      // The device name, data item id, digits, value type and format are read through a cast to
      // the proto MtConnect descriptor.
      CreateMap<ProtoContracts.SnapshotItemDescriptorInfo, Contracts.MtConnectSnapshotItemDescriptorInfo>()
        .ForMember(dest => dest.DeviceName, opt => opt.MapFrom(src => ((ProtoContracts.MtConnectSnapshotItemDescriptorInfo) src).DeviceName))
        .ForMember(dest => dest.DataItemId, opt => opt.MapFrom(src => ((ProtoContracts.MtConnectSnapshotItemDescriptorInfo) src).DataItemId))
        .ForMember(dest => dest.AfterpointDigits, opt => opt.MapFrom(src => ((ProtoContracts.MtConnectSnapshotItemDescriptorInfo) src).AfterpointDigits))
        .ForMember(dest => dest.DorsanexValueType, opt => opt.MapFrom(src => ((ProtoContracts.MtConnectSnapshotItemDescriptorInfo) src).DorsanexValueType))
        .ForMember(dest => dest.Format, opt => opt.MapFrom(src => ((ProtoContracts.MtConnectSnapshotItemDescriptorInfo) src).Format));


      // Contract-to-proto map for the Okuma item descriptor, reusing the base pair setup.
      CreateMap<OkumaSnapshotItemDescriptorInfo, ProtoContracts.OkumaSnapshotItemDescriptorInfo>()
        .IncludeBase<OkumaSnapshotItemDescriptorInfo, ProtoContracts.SnapshotItemDescriptorInfo>();

      // The memory address and dependent arguments are read through a cast to the proto Okuma
      // descriptor.
      CreateMap<ProtoContracts.SnapshotItemDescriptorInfo, Contracts.OkumaSnapshotItemDescriptorInfo>()
        .ForMember(dest => dest.MemoryAddress, opt => opt.MapFrom(src => ((ProtoContracts.OkumaSnapshotItemDescriptorInfo) src).MemoryAddress))
        .ForMember(dest => dest.DependentArguments,
          opt => opt.MapFrom(src => ((ProtoContracts.OkumaSnapshotItemDescriptorInfo) src).DependentArguments));


      // Contract-to-proto map for the OPC UA item descriptor, reusing the base pair setup.
      CreateMap<OpcUaSnapshotItemDescriptorInfo, ProtoContracts.OpcUaSnapshotItemDescriptorInfo>()
        .IncludeBase<OpcUaSnapshotItemDescriptorInfo, ProtoContracts.SnapshotItemDescriptorInfo>();

      // ActualNode is filled from the proto field Node, whose name differs. The remaining fields
      // keep their names, and all come through a cast to the proto OPC UA descriptor.
      CreateMap<ProtoContracts.SnapshotItemDescriptorInfo, Contracts.OpcUaSnapshotItemDescriptorInfo>()
        .ForMember(dest => dest.ActualNode, opt => opt.MapFrom(src => ((ProtoContracts.OpcUaSnapshotItemDescriptorInfo) src).Node))
        .ForMember(dest => dest.IsSubscribedSnapshot, opt => opt.MapFrom(src => ((ProtoContracts.OpcUaSnapshotItemDescriptorInfo) src).IsSubscribedSnapshot))
        .ForMember(dest => dest.DecoratedNode, opt => opt.MapFrom(src => ((ProtoContracts.OpcUaSnapshotItemDescriptorInfo) src).DecoratedNode))
        .ForMember(dest => dest.NodesChain, opt => opt.MapFrom(src => ((ProtoContracts.OpcUaSnapshotItemDescriptorInfo) src).NodesChain))
        .ForMember(dest => dest.CodeSnapshotItem, opt => opt.MapFrom(src => ((ProtoContracts.OpcUaSnapshotItemDescriptorInfo) src).CodeSnapshotItem))
        .ForMember(dest => dest.IsReadCode, opt => opt.MapFrom(src => ((ProtoContracts.OpcUaSnapshotItemDescriptorInfo) src).IsReadCode));


      // Contract-to-proto map for the Siemens advanced item descriptor, reusing the base pair
      // setup.
      CreateMap<SiemensAdvancedSnapshotItemDescriptorInfo, ProtoContracts.SiemensAdvancedSnapshotItemDescriptorInfo>()
        .IncludeBase<SiemensAdvancedSnapshotItemDescriptorInfo, ProtoContracts.SnapshotItemDescriptorInfo>();

      // The FinsAddress is read through a cast to the proto Siemens advanced descriptor.
      CreateMap<ProtoContracts.SnapshotItemDescriptorInfo, Contracts.SiemensAdvancedSnapshotItemDescriptorInfo>()
        .ForMember(dest => dest.FinsAddress, opt => opt.MapFrom(src => ((ProtoContracts.SiemensAdvancedSnapshotItemDescriptorInfo) src).FinsAddress));


      // Contract-to-proto map for the Siemens advanced user-defined item descriptor, reusing the
      // base pair setup.
      CreateMap<SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo, ProtoContracts.SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo>()
        .IncludeBase<SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo, ProtoContracts.SnapshotItemDescriptorInfo>();

      // The value type and the start and end locations are read through a cast to the proto
      // user-defined descriptor.
      CreateMap<ProtoContracts.SnapshotItemDescriptorInfo, Contracts.SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo>()
        .ForMember(dest => dest.ValueType, opt => opt.MapFrom(src => ((ProtoContracts.SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo) src).ValueType))
        .ForMember(dest => dest.StartLocation,
          opt => opt.MapFrom(src => ((ProtoContracts.SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo) src).StartLocation))
        .ForMember(dest => dest.EndLocation, opt => opt.MapFrom(src => ((ProtoContracts.SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo) src).EndLocation));


      // Contract-to-proto map for the Siemens Operate item descriptor, reusing the base pair
      // setup.
      CreateMap<SiemensOperateSnapshotItemDescriptorInfo, ProtoContracts.SiemensOperateSnapshotItemDescriptorInfo>()
        .IncludeBase<SiemensOperateSnapshotItemDescriptorInfo, ProtoContracts.SnapshotItemDescriptorInfo>();

      // The area and address are read through a cast to the proto Operate descriptor.
      CreateMap<ProtoContracts.SnapshotItemDescriptorInfo, Contracts.SiemensOperateSnapshotItemDescriptorInfo>()
        .ForMember(dest => dest.Area, opt => opt.MapFrom(src => ((ProtoContracts.SiemensOperateSnapshotItemDescriptorInfo) src).Area))
        .ForMember(dest => dest.Address, opt => opt.MapFrom(src => ((ProtoContracts.SiemensOperateSnapshotItemDescriptorInfo) src).Address));


      // Contract-to-proto map for BadStatefullValue, inheriting the StatefullValue base pair
      // setup.
      CreateMap<BadStatefullValue, ProtoContracts.BadStatefullValue>()
        .IncludeBase<BadStatefullValue, ProtoContracts.StatefullValue>();


      // Contract-to-proto map for the script state provider settings, reusing the
      // StateProviderBaseSettingsInfo base pair setup.
      CreateMap<StateScriptProviderSettingsInfo, ProtoContracts.StateScriptProviderSettingsInfo>()
        .IncludeBase<StateScriptProviderSettingsInfo, ProtoContracts.StateProviderBaseSettingsInfo>();

      // The script is read through a cast to the proto script provider settings. Another settings
      // type throws InvalidCastException.
      CreateMap<ProtoContracts.StateProviderBaseSettingsInfo, StateScriptProviderSettingsInfo>()
        .ForMember(dest => dest.Script, opt => opt.MapFrom(src => ((ProtoContracts.StateScriptProviderSettingsInfo) src).Script));


      // Contract-to-proto map for the simple state provider settings, reusing the base pair setup.
      CreateMap<StateSimpleProviderSettingsInfo, ProtoContracts.StateSimpleProviderSettingsInfo>()
        .IncludeBase<StateSimpleProviderSettingsInfo, ProtoContracts.StateProviderBaseSettingsInfo>();

      // The item descriptors are read through a cast to the proto simple provider settings, and
      // are then mapped by the descriptor maps above.
      CreateMap<ProtoContracts.StateProviderBaseSettingsInfo, StateSimpleProviderSettingsInfo>()
        .ForMember(dest => dest.SnapshotItemDescriptors,
          opt => opt.MapFrom(src => ((ProtoContracts.StateSimpleProviderSettingsInfo) src).SnapshotItemDescriptors));


      // Contract-to-proto map for the script state provider, reusing the StateProviderInfo base
      // pair setup.
      CreateMap<ScriptStateProviderInfo, ProtoContracts.ScriptStateProviderInfo>()
        .IncludeBase<ScriptStateProviderInfo, ProtoContracts.StateProviderInfo>();

      // The nested script settings are read through a cast to the proto script provider, then
      // mapped by the settings maps above.
      CreateMap<ProtoContracts.StateProviderInfo, ScriptStateProviderInfo>()
        .ForMember(dest => dest.StateScriptProviderSettings, opt => opt.MapFrom(src => ((ProtoContracts.ScriptStateProviderInfo) src).StateScriptProviderSettings));


      // Contract-to-proto map for the simple state provider, reusing the base pair setup.
      CreateMap<SimpleStateProviderInfo, ProtoContracts.SimpleStateProviderInfo>()
        .IncludeBase<SimpleStateProviderInfo, ProtoContracts.StateProviderInfo>();

      // The nested simple settings are read through a cast to the proto simple provider.
      CreateMap<ProtoContracts.StateProviderInfo, SimpleStateProviderInfo>()
        .ForMember(dest => dest.StateSimpleProviderSettings, opt => opt.MapFrom(src => ((ProtoContracts.SimpleStateProviderInfo) src).StateSimpleProviderSettings));


      // Contract-to-proto map for snapshot-based state trigger settings, reusing the
      // StateTriggerBaseSettingsInfo base pair setup.
      CreateMap<StateSnapshotTriggerSettingsInfo, ProtoContracts.StateSnapshotTriggerSettingsInfo>()
        .IncludeBase<StateSnapshotTriggerSettingsInfo, ProtoContracts.StateTriggerBaseSettingsInfo>();

      // The snapshot configuration is read through a cast to the proto snapshot trigger settings,
      // and is then mapped by the snapshot configuration maps above.
      CreateMap<ProtoContracts.StateTriggerBaseSettingsInfo, StateSnapshotTriggerSettingsInfo>()
        .ForMember(dest => dest.SnapshotConfiguration,
          opt => opt.MapFrom(src => ((ProtoContracts.StateSnapshotTriggerSettingsInfo) src).SnapshotConfiguration));


      // Contract-to-proto map for state-based trigger settings, reusing the base pair setup.
      CreateMap<StateStateTriggerSettingsInfo, ProtoContracts.StateStateTriggerSettingsInfo>()
        .IncludeBase<StateStateTriggerSettingsInfo, ProtoContracts.StateTriggerBaseSettingsInfo>();

      // The state driver settings are read through a cast to the proto state trigger settings.
      CreateMap<ProtoContracts.StateTriggerBaseSettingsInfo, StateStateTriggerSettingsInfo>()
        .ForMember(dest => dest.StateDriverSettings, opt => opt.MapFrom(src => ((ProtoContracts.StateStateTriggerSettingsInfo) src).StateDriverSettings));


      // Contract-to-proto map for timer trigger settings, reusing the base pair setup.
      CreateMap<StateTimerTriggerSettingsInfo, ProtoContracts.StateTimerTriggerSettingsInfo>()
        .IncludeBase<StateTimerTriggerSettingsInfo, ProtoContracts.StateTriggerBaseSettingsInfo>();

      // The interval is read through a cast to the proto timer trigger settings.
      CreateMap<ProtoContracts.StateTriggerBaseSettingsInfo, StateTimerTriggerSettingsInfo>()
        .ForMember(dest => dest.Interval, opt => opt.MapFrom(src => ((ProtoContracts.StateTimerTriggerSettingsInfo) src).Interval));


      // Contract-to-proto map for the snapshot trigger, reusing the StateTriggerInfo base pair
      // setup.
      CreateMap<StateSnapshotTriggerInfo, ProtoContracts.StateSnapshotTriggerInfo>()
        .IncludeBase<StateSnapshotTriggerInfo, ProtoContracts.StateTriggerInfo>();

      // Only the snapshot configuration id is carried over, through a cast to the proto snapshot
      // trigger.
      CreateMap<ProtoContracts.StateTriggerInfo, StateSnapshotTriggerInfo>()
        .ForMember(dest => dest.SnapshotConfigurationId, opt => opt.MapFrom(src => ((ProtoContracts.StateSnapshotTriggerInfo) src).SnapshotConfigurationId));


      // Contract-to-proto map for the state trigger, reusing the base pair setup.
      CreateMap<StateStateTriggerInfo, ProtoContracts.StateStateTriggerInfo>()
        .IncludeBase<StateStateTriggerInfo, ProtoContracts.StateTriggerInfo>();

      // Only the state driver settings id is carried over, through a cast to the proto state
      // trigger.
      CreateMap<ProtoContracts.StateTriggerInfo, StateStateTriggerInfo>()
        .ForMember(dest => dest.StateDriverSettingsId, opt => opt.MapFrom(src => ((ProtoContracts.StateStateTriggerInfo) src).StateDriverSettingsId));


      // Contract-to-proto map for the timer trigger, reusing the base pair setup.
      CreateMap<StateTimerTriggerInfo, ProtoContracts.StateTimerTriggerInfo>()
        .IncludeBase<StateTimerTriggerInfo, ProtoContracts.StateTriggerInfo>();

      // The interval is read through a cast to the proto timer trigger. A trigger of another
      // runtime type throws InvalidCastException.
      CreateMap<ProtoContracts.StateTriggerInfo, StateTimerTriggerInfo>()
        .ForMember(dest => dest.Interval, opt => opt.MapFrom(src => ((ProtoContracts.StateTimerTriggerInfo) src).Interval));
    }
  }
}
