/*
 * Registers AutoMapper maps that turn contract detect requests and driver configurations into
 * their protobuf messages, and that fill contract objects from the shared proto base messages. In
 * each forward map the proto message's Base property is built from the whole source object, so
 * AutoMapper must also find a map from that contract type to the base message's type. The reverse
 * maps start from a generic proto base and ignore the derived-only members. Those members keep the
 * defaults of the new destination, and configuration validation does not report them as unmapped.
 */
using System.IO.Ports;
using AutoMapper;
using Google.Protobuf;
using Contract = Lanlafen.DORSANEX.Contracts;
using Proto = Lanlafen.DORSANEX.Grpc.ProtoContracts;

namespace Lanlafen.DORSANEX.Grpc.Mapping
{
  public class ProtoMappingProfile : Profile
  {
    /// <summary>
    /// Each helper only registers maps, and AutoMapper builds them after the profile is loaded, so
    /// the order of these calls does not change any result.
    /// </summary>
    public ProtoMappingProfile()
    {
      CreateEthernetDetectRequestMapping();
      CreateSerialDetectRequestMapping();
      CreateDornierDriverMapping();
      CreateFanucDriverMapping();
      CreateHaasMnetDriverMapping();
      CreateHaasNextGenerationDriverMapping();
      CreateHaasSerialDriverMapping();
      CreateIfmDriverMapping();
    }

    private void CreateEthernetDetectRequestMapping()
    {
      // MapFrom(y => y) passes the same contract object into Base, so the common fields end up
      // nested inside Base instead of on the proto message itself.
      CreateMap<Contract.EthernetDetectRequestInfo, Proto.EthernetDetectRequestInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      // Only the common members that the base message has can be copied. Ip, Ports and the driver
      // list are ignored and stay at the new object's defaults.
      CreateMap<Proto.DetectRequestInfo, Contract.EthernetDetectRequestInfo>()
        .ForMember(x => x.EthernetDrivers, x => x.Ignore())
        .ForMember(x => x.Ip, x => x.Ignore())
        .ForMember(x => x.Ports, x => x.Ignore());
    }

    private void CreateSerialDetectRequestMapping()
    {
      CreateMap<Contract.SerialDetectRequestInfo, Proto.SerialDetectRequestInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      // Eight serial-only members are ignored here. Any member of the serial contract that is not
      // listed must match a base message member by name, or validation fails.
      CreateMap<Proto.DetectRequestInfo, Contract.SerialDetectRequestInfo>()
        .ForMember(x => x.SerialDrivers, x => x.Ignore())
        .ForMember(x => x.Ip, x => x.Ignore())
        .ForMember(x => x.BaudRate, x => x.Ignore())
        .ForMember(x => x.Parity, x => x.Ignore())
        .ForMember(x => x.DataBits, x => x.Ignore())
        .ForMember(x => x.StopBits, x => x.Ignore())
        .ForMember(x => x.Handshake, x => x.Ignore())
        .ForMember(x => x.Scale, x => x.Ignore());
    }

    private void CreateDornierDriverMapping()
    {
      CreateMap<Contract.DornierDriverConfigurationInfo, Proto.DornierDriverConfigurationInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      // Nine Dornier-specific members are ignored, covering both network and port settings and the
      // timing and retry values.
      CreateMap<Proto.DriverConfigurationInfo, Contract.DornierDriverConfigurationInfo>()
        .ForMember(x => x.Ip, x => x.Ignore())
        .ForMember(x => x.Port, x => x.Ignore())
        .ForMember(x => x.LocalPort, x => x.Ignore())
        .ForMember(x => x.PortName, x => x.Ignore())
        .ForMember(x => x.UseBinaryFormat, x => x.Ignore())
        .ForMember(x => x.BufferSize, x => x.Ignore())
        .ForMember(x => x.Timeout, x => x.Ignore())
        .ForMember(x => x.ReadDelay, x => x.Ignore())
        .ForMember(x => x.RetryCount, x => x.Ignore());
    }

    private void CreateFanucDriverMapping()
    {
      CreateMap<Contract.FanucDriverConfigurationInfo, Proto.FanucDriverConfigurationInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      // Twelve Fanuc-specific members are ignored, including the register addresses and counts, so
      // a Fanuc configuration built from a base message carries none of them.
      CreateMap<Proto.DriverConfigurationInfo, Contract.FanucDriverConfigurationInfo>()
        .ForMember(x => x.Ip, x => x.Ignore())
        .ForMember(x => x.Port, x => x.Ignore())
        .ForMember(x => x.Timeout, x => x.Ignore())
        .ForMember(x => x.PollingPeriod, x => x.Ignore())
        .ForMember(x => x.Scale, x => x.Ignore())
        .ForMember(x => x.RetryCount, x => x.Ignore())
        .ForMember(x => x.FanucType, x => x.Ignore())
        .ForMember(x => x.FanucModel, x => x.Ignore())
        .ForMember(x => x.MtTypeId, x => x.Ignore())
        .ForMember(x => x.AxisStateRegisterCount, x => x.Ignore())
        .ForMember(x => x.AxisStateRegisterStartAddress, x => x.Ignore())
        .ForMember(x => x.StatusRegistersGroup, x => x.Ignore());
    }

    private void CreateHaasMnetDriverMapping()
    {
      CreateMap<Contract.HaasMnetDriverConfigurationInfo, Proto.HaasMnetDriverConfigurationInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      // Only PortName is ignored, so every other writable member of this contract must be fillable
      // from the base message.
      CreateMap<Proto.DriverConfigurationInfo, Contract.HaasMnetDriverConfigurationInfo>()
        .ForMember(x => x.PortName, x => x.Ignore());
    }

    private void CreateHaasNextGenerationDriverMapping()
    {
      CreateMap<Contract.HaasNextGenerationDriverConfigurationInfo, Proto.HaasNextGenerationDriverConfigurationInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      // PortName and Port are the only members skipped when filling this contract from the base
      // message.
      CreateMap<Proto.DriverConfigurationInfo, Contract.HaasNextGenerationDriverConfigurationInfo>()
        .ForMember(x => x.PortName, x => x.Ignore())
        .ForMember(x => x.Port, x => x.Ignore());
    }

    private void CreateHaasSerialDriverMapping()
    {
      CreateMap<Contract.HaasSerialDriverConfigurationInfo, Proto.HaasSerialDriverConfigurationInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      // Ten members covering the network settings and every serial line setting are ignored.
      CreateMap<Proto.DriverConfigurationInfo, Contract.HaasSerialDriverConfigurationInfo>()
        .ForMember(x => x.PortName, x => x.Ignore())
        .ForMember(x => x.IpAddress, x => x.Ignore())
        .ForMember(x => x.Port, x => x.Ignore())
        .ForMember(x => x.SerialConnectionType, x => x.Ignore())
        .ForMember(x => x.Baudrate, x => x.Ignore())
        .ForMember(x => x.Parity, x => x.Ignore())
        .ForMember(x => x.Databits, x => x.Ignore())
        .ForMember(x => x.StopBits, x => x.Ignore())
        .ForMember(x => x.Handshake, x => x.Ignore())
        .ForMember(x => x.Scale, x => x.Ignore());
    }

    private void CreateIfmDriverMapping()
    {
      // Only the forward map is registered for this driver, so there is no map from the proto base
      // to this contract.
      CreateMap<Contract.IfmDriverConfigurationInfo, Proto.IfmDriverConfigurationInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
    }
  }
}
