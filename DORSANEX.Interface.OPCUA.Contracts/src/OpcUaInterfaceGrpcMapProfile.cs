namespace DORSANEX.Interface.OPCUA.Contracts;

using AutoMapper;

/// <summary>
/// Converts the OPC UA interface configuration between its DTO and its gRPC message, both ways;
/// the certificate and the wrapped strings go through 047's common maps.
/// </summary>
public class OpcUaInterfaceGrpcMapProfile : Profile
{
	public OpcUaInterfaceGrpcMapProfile()
	{
		CreateMap<Dto.OpcUaInterfaceConfiguration, Grpc.OpcUaInterfaceConfiguration>()
			.ReverseMap();
		CreateMap<Dto.SecurityPolicy, Grpc.SecurityPolicy>()
			.ReverseMap();
	}
}
